/*
 * Shows a damage flash on the view's edge sprites. Damage fades each sprite to half opacity over
 * timeIn, then each completion sets IsDamaged false, which fades all sprites back out over
 * timeOut. DOTween's SetUpdate(true) runs both fades on unscaled time, so they still play when
 * Time.timeScale is zero.
 */
using CytaVan.Managers;
using CytaVan.UI;
using DG.Tweening;
using UnityEngine;

namespace Mivezo.UI.Game
{
    public class DamageController : UIController<DamageView>
    {
        [SerializeField] private float timeIn = 0.3f;
        [SerializeField] private float timeOut  = 0.3f;
        private static TweenCallback ctw;

        /// <summary>
        /// Each time the view is enabled, every assigned edge sprite is set to alpha 0, so the
        /// overlay starts hidden.
        /// </summary>
        protected override void _OnEnable()
        {
            var sprites = View.GetAllSprites();

            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] == null)
                    continue;
                Color c = sprites[i].color;
                c.a = 0;
                sprites[i].color = c;
            }
        }

        public bool IsDamaged
        {
            set
            {
                var sprites = View.GetAllSprites();

                // Only false has an effect: it fades each sprite to alpha 0, so setting true in
                // Damage changes nothing.
                if (!value)
                {
                    for (int i = 0; i < sprites.Length; i++)
                    {
                        if (sprites[i] == null)
                            continue;
                        sprites[i].DOFade(0, timeOut).SetUpdate(true).OnComplete(() => { });
                    }
                }
            }
        }
        public void Damage()
        {
            var sprites = View.GetAllSprites();
            IsDamaged = true;

            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] == null)
                    continue;
                // Stops any running fade on this sprite first, so a hit during a fade-out restarts
                // from the current alpha.
                sprites[i].DOKill();
                sprites[i].DOFade(0.5f, timeIn).SetUpdate(true).OnComplete(() =>
                {
                    IsDamaged = false;
                });
            }
        }
    }
}
