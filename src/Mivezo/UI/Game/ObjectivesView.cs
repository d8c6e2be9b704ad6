/*
 * Every frame, Update reads the level's status for the main objective and for both bonus
 * objectives, and puts each onto its checkbox controller. Refresh turns each status read from
 * LevelItem into a checkbox state. It writes that state only when it differs from the current one,
 * because setting State also makes the view set its sprite.
 */
using CytaVan.UI;
using Mivezo.Domain.Game.Mission;
using Mivezo.Domain.Game.UI;
using UnityEngine;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// The panel of the level's three objectives. Each checkbox follows the result its objective has
    /// in the mission being played.
    /// </summary>
    public class ObjectivesView : UIView
    {
        [SerializeField]
        private ObjectiveCheckboxController _mainObjective;

        [SerializeField]
        private ObjectiveCheckboxController _bonusObjectiveFirst;

        [SerializeField]
        private ObjectiveCheckboxController _bonusObjectiveSecond;

        public ObjectiveCheckboxController MainObjective
        {
            get { return _mainObjective; }
        }

        public ObjectiveCheckboxController BonusObjectiveFirst
        {
            get { return _bonusObjectiveFirst; }
        }

        public ObjectiveCheckboxController BonusObjectiveSecond
        {
            get { return _bonusObjectiveSecond; }
        }

        private void Update()
        {
            Refresh(_mainObjective, ObjectiveType.Main);
            Refresh(_bonusObjectiveFirst, ObjectiveType.BonusFirst);
            Refresh(_bonusObjectiveSecond, ObjectiveType.BonusSecond);
        }

        private static void Refresh(ObjectiveCheckboxController checkbox, ObjectiveType objective)
        {
            if (checkbox == null)
            {
                // A checkbox left unassigned in the inspector is skipped.
                return;
            }
            ObjectiveCheckboxState state = ObjectiveCheckboxState.Unset;
            // The objective type's number is what LevelItem is asked about. Any status other than
            // Complete or Failed leaves the box Unset.
            int status = LevelItem.GetNewObjectiveStatus((int)objective);
            if (status == (int)LevelItemObjectiveState.Complete)
            {
                state = ObjectiveCheckboxState.Checked;
            }
            else if (status == (int)LevelItemObjectiveState.Failed)
            {
                state = ObjectiveCheckboxState.Failed;
            }
            // Comparing first keeps this per-frame poll from setting the same sprite again on
            // every frame.
            if (checkbox.State != state)
            {
                checkbox.State = state;
            }
        }
    }
}
