/*
 * Fades a shadow sprite by the position of one or more scrollable areas, and can also fade it from
 * script. While enabled it handles every listed area's OnScroll and sets the sprite's alpha from
 * the scroll value. A left shadow fades out near the start of the range and a right shadow near
 * the end. ActiveScrollTutorial starts a coroutine that steps the alpha toward 0 or 1 over a given
 * number of frames. Scroll events and the coroutine both write the same sprite colour.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CytaVan;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.UI.GameTutorial;

namespace Mivezo.UI.Shops
{
    public class ShopShadowConttroller: UnityEngine.MonoBehaviour
    {

        [SerializeField]
        private List<tk2dUIScrollableArea> scrolls;
        [SerializeField]
        private tk2dSlicedSprite shadow;

        [SerializeField]
        private bool IsLeftShadow = false;

        private void OnEnable()
        {
            scrolls.ForEach((tk2dUIScrollableArea obj) =>
            {
                obj.OnScroll += OnScroll;
            });

            if (IsLeftShadow)
            {
                shadow.color = GetNewColor(0);
            }
        }
        private void OnDisable()
        {
            scrolls.ForEach((tk2dUIScrollableArea obj) =>
            {
                obj.OnScroll -= OnScroll;
            });
        }


        /// <summary>
        /// Copies the current colour so that only alpha changes and the RGB values are kept.
        /// </summary>
        Color GetNewColor(float alpha)
        {
            Color newColor = shadow.color;
            newColor.a = alpha;
            return newColor;
        }

        private void OnScroll(tk2dUIScrollableArea scroll)
        {
           
            float alpha = 0;
            if (this.IsLeftShadow)
            {
                // A left shadow ramps linearly over the first 5% of the range, where the factor 20
                // maps 0.05 to 1. A value of 0.02 gives 0.4, and past 0.05 the shadow is fully
                // opaque.
                if (scroll.Value <= 0.05f)
                {
                    alpha = scroll.Value * 20;
                }
                else
                {
                    alpha = 1;
                }
            }
            else {
                // A right shadow mirrors this at the far end: 0.98 gives (1 - 0.98) * 20 = 0.4,
                // and 0.95 gives 1.
                if (scroll.Value >= 0.95f)
                {
                    alpha = (1 - scroll.Value) * 20;
                }
                else
                {
                    alpha = 1;
                }
            }

            shadow.color = shadow.color = GetNewColor(alpha);
        }


        //targetAlphe 1 = Visible
        //targetAlphe 0 = Invisible
        //How many steps to TargetAlpha value 

        /// <summary>
        /// Appears  / disapper shadow coroutine
        /// </summary>
        /// <param name="TargetAlpha">Target alpha 1 = Visible 0 = Invisible</param>
        /// <param name="step">Frame count, to Opacity to 0 or 1</param>
        public void ActiveScrollTutorial(byte TargetAlpha, byte step)
        {
            // StartCoroutine needs an active object; this checks only the object's own active
            // flag, not its parents.
            if (gameObject.activeSelf)
            {
                StartCoroutine(Shadow(TargetAlpha, step));
            }
        }

        private IEnumerator Shadow(byte TargetAlpha, byte step)
        {

            Color curColor = shadow.color;
            float newAplha = curColor.a; //get alpha from selected color
            
            // Each frame moves the alpha by 1/step from its current value and clamps it to 0..1.
            // With step 4, starting at 0.5 and heading to visible, it goes 0.75, 1, 1, 1. A step
            // of 0 makes the offset infinite, but the loop then runs no times, so nothing changes.
            float offset = 1f / step;

            for (int i = 0; i < step; i++)
            {
                // Only exactly 0 fades out; any nonzero TargetAlpha fades toward fully visible.
                if (TargetAlpha == 0) {
                    newAplha -=  offset;
                    
                    if (newAplha < 0) { 
                        newAplha = 0; 
                    }
                }

                if (TargetAlpha > 0)
                {
                    newAplha += offset;
                    if (newAplha > 1) { 
                        newAplha = 1; 
                    }
                }

                shadow.color = shadow.color = GetNewColor(newAplha);
                // frame awaiter
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }

    }
}
