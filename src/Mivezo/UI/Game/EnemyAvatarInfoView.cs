/*
 * View half of the enemy avatar panel that holds a tk2d avatar sprite; the controller passes the
 * unit to it through ApplyModel.
 */
using UnityEngine;

namespace Mivezo.UI.Game
{
    using CytaVan.UI;
    using Mivezo.Configuration;
    using Mivezo.Domain.Game.Units;
    using Mivezo.Domain.Utilites.Manager;
    using Mivezo.Game.Data;
    using Mivezo.Game.Level;

    public class EnemyAvatarInfoView : UIView
    {
        [SerializeField]
        private tk2dSprite _avatarSprite;

        protected override void OnApplyModel(object model)
        {
            if (model is Humanoid)
            {
            }
        }

        public void SetAvatar(string Avatar)
        {
        }
    }
}
