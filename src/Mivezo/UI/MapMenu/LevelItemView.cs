using System;
using CytaVan.UI;
using Mivezo.Domain.Game.UI;
using UnityEngine;

namespace Mivezo.UI.MapMenu
{
    /// <summary>
    /// A level on the map: its name, whether it is locked, open or completed, and the button that
    /// picks it. While the view is disabled its button is not heard.
    /// </summary>
    public class LevelItemView : UIView
    {
        [SerializeField]
        private tk2dButton _levelButton;

        [SerializeField]
        private TextMesh _levelName;

        [SerializeField]
        private GameObject _lockedState;

        [SerializeField]
        private GameObject _unlockedState;

        [SerializeField]
        private GameObject _completedState;

        public event Action OnLevelClickEvent;

        public tk2dButton LevelButton
        {
            get { return _levelButton; }
        }

        protected override void OnApplyModel(object model)
        {
            LevelItem level = model as LevelItem;
            if (level == null)
            {
                return;
            }
            if (_levelName != null)
            {
                _levelName.text = level.Name;
            }
            SetState(_lockedState, level.Status == LevelStatus.Locked);
            SetState(_unlockedState, level.Status == LevelStatus.Unlocked);
            SetState(_completedState, level.Status == LevelStatus.Completed);
        }

        /// <summary>
        /// Called by the level button, with itself, and by the remote's focus on the level.
        /// </summary>
        public void OnBtnLevelClick(tk2dButton button)
        {
            if (!enabled)
            {
                return;
            }
            if (OnLevelClickEvent != null)
            {
                OnLevelClickEvent();
            }
        }

        /// <summary>
        /// Brings the map's camera over this level; the camera keeps its height and distance.
        /// </summary>
        public void MoveCamera()
        {
            UnityEngine.Camera camera = UnityEngine.Camera.main;
            if (camera == null)
            {
                return;
            }
            Vector3 position = camera.transform.position;
            camera.transform.position = new Vector3(transform.position.x, position.y, position.z);
        }

        private static void SetState(GameObject state, bool isActive)
        {
            if (state != null)
            {
                state.SetActive(isActive);
            }
        }
    }
}
