/*
 * Pulses a tk2d sprite's alpha between two values with a DOTween yoyo tween on unscaled time, so
 * it keeps running while Time.timeScale is 0. Unity calls Awake, then OnEnable, then Start. The
 * first run comes from Start, and isInit stops that first OnEnable from starting it early; later
 * enables replay it. Disabling kills the tween and resets alpha, and LaunchAnimation starts or
 * stops the pulse on demand.
 */
using UnityEngine;
using DG.Tweening;
using DG;

namespace Mivezo.UI.Popup
{
    public class AlphaPulseAnimUI : MonoBehaviour
    {
        [SerializeField]
        private bool autostart = true;
        [SerializeField]
        private bool resetToFromValue = false;
        [SerializeField]
        private float fromAlpha;
        [SerializeField]
        private float targetAlpha = 1f;
        [SerializeField]
        private float duration = 1f;
        [SerializeField]
        private float delay = 0;

        /// <summary>
        /// -1 repeats the yoyo without end; with 2, alpha goes from fromAlpha to targetAlpha and
        /// then back once.
        /// </summary>
        [SerializeField]
        private int loops = -1;

        [SerializeField]
        private tk2dBaseSprite sprite;
        [SerializeField]
        private Ease easeType = Ease.InOutSine;

        private bool isInit = false;
        private bool isStarted = false;

        private Tweener tweener;

        public tk2dBaseSprite Sprite
        {
            get { return sprite; }
        }

        public float SpriteAlpha
        {
            get
            {
                return sprite.color.a;
            }

            set
            {
                Color tempColor = sprite.color;
                tempColor.a = value;
                sprite.color = tempColor;
            }
        }

        void Awake()
        {
            if (sprite != null)
            {
                sprite.gameObject.SetActive(true);
                // Keeps the sprite invisible until the first pulse, at fromAlpha only when
                // resetToFromValue is set and otherwise at alpha 0.
                this.SpriteAlpha = resetToFromValue ? fromAlpha : 0;
            }
        }
        void OnEnable()
        {
            if (sprite != null && isInit == true)
            {
                if (autostart == true || isStarted == true)
                {
                    Tween();
                }
            }
        }

        void Start()
        {
            if (sprite != null)
            {
                if (autostart == true)
                {
                    Tween();
                }
                isInit = true;
            }
        }

        void OnDisable()
        {
            if (isInit == true)
            {
                StopAnimation();
            }
            // StopAnimation has just cleared this flag, so after any disable the next OnEnable
            // restarts the pulse even with autostart off.
            isStarted = true;
        }

        void StopAnimation()
        {
            if (tweener != null)
            {
                // Passing true completes the tween before killing it; the alpha write below then
                // overrides that end state.
                TweenExtensions.Kill(tweener, true);
                tweener = null;
            }
            this.SpriteAlpha = resetToFromValue ? fromAlpha : 0;
            isStarted = false;
        }

        public void LaunchAnimation(bool isOn = true)
        {
            if (sprite == null)
            {
                return;
            }

            if (isOn == true)
            {
                Tween();
            }
            else
            {
                StopAnimation();
            }
        }

        void Tween()
        {
            if (tweener != null)
            {
                TweenExtensions.Kill(tweener, true);
                tweener = null;
            }

            sprite.gameObject.SetActive(true);
            // The tween target copies the current colour and changes only alpha, so RGB stays
            // fixed while alpha goes from fromAlpha to targetAlpha.
            this.SpriteAlpha = fromAlpha;
            Color tempColor = sprite.color;
            tempColor.a = targetAlpha;
            tweener = sprite.DOColor(tempColor, duration).SetLoops(loops, LoopType.Yoyo).SetDelay(delay).SetUpdate(true);
            isStarted = true;
        }
    }
}
