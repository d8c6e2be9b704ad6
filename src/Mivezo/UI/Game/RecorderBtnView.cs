/*
 * Holds the record button's icon sprite, assigned in the inspector, and exposes it read-only so
 * the controller can swap its sprite.
 */
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Game
{
    public class RecorderBtnView : UIView
    {
        [SerializeField]
        private tk2dSprite _recordBtnIcon;
        public tk2dSprite RecordBtnIcon
        {
            get { return _recordBtnIcon; }
        }
        
        private void OnEnable()
        {

        }

        private void OnDisable()
        {
        }
    }

}
