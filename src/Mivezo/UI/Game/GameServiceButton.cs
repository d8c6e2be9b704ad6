/*
 * Sets the Game Center icon sprite at start and shows the play-service caption instead of the Game
 * Center one; either caption may be left unassigned.
 */
using UnityEngine;

using Mivezo.UI.Utils;

namespace Mivezo.UI.Game
{
    public class GameServiceButton : MonoBehaviour
    {
        [SerializeField]
        private tk2dBaseSprite _gameCenterIcon;

        [SerializeField]
        private TextMesh _gameCenterText;

        [SerializeField]
        private TextMesh _playServiceText;

        void Start()
        {
            _gameCenterIcon.SetSprite(SpriteNamesHelper.GetGameCenterIcon());
            
            // Only the captions are null-checked, so the icon must be assigned.
            if (_gameCenterText != null)
            {
                _gameCenterText.gameObject.SetActive(false);
            }
            if (_playServiceText != null)
            {
                _playServiceText.gameObject.SetActive(true);
            }
        }
    }
}
