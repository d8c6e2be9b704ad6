/*
 * Pulses a TextMesh's colour alpha with a DOTween yoyo tween that ignores Time.timeScale, using
 * the same lifecycle as the sprite pulse. Start makes the first run and sets isInit, later
 * OnEnable calls replay it, OnDisable stops it, and LaunchAnimation starts or stops it on demand.
 * Stopping always resets alpha to 0. Outside Awake and Start, text is used without a null check,
 * so it must be assigned before LaunchAnimation or a re-enable.
 */
using UnityEngine;
using DG.Tweening;
using DG;

namespace Mivezo.UI.Popup
{
    public class AlphaPulseTextUI : MonoBehaviour
    {                 
        [SerializeField]
        private bool autostart = true;
        [SerializeField]
        private float fromAlpha;          
        [SerializeField]
        private float targetAlpha = 1f;   
        [SerializeField]   
        private float duration = 1f;      
        [SerializeField]    
        private float delay = 0;
        
        [SerializeField]
        private int loops = -1;
        
        [SerializeField]
        private TextMesh text;            
        [SerializeField]
        private Ease easeType = Ease.InOutSine;
        
        private bool isInit = false;      
        private bool isStarted = false;

        private Tweener tweener;

        public float TextColorAlpha
        {
            get 
            {
                return text.color.a;
            }

            set
            {
                Color tempColor = text.color;
                tempColor.a = value;
                text.color = tempColor;
            }
        }

        void Awake()
        {
            if(text != null)
            {
                text.gameObject.SetActive(true);
                // The text stays invisible until the first Tween sets fromAlpha.
                this.TextColorAlpha = 0f;
            }
        }
        void OnEnable()
        {
            if(isInit == true)
            {
                // isStarted is set in every OnDisable, so after any disable a re-enable resumes
                // the pulse whatever autostart says.
                if(autostart == true || isStarted == true)
                {
                    Tween();
                }
            }
        }

        void Start()
        {
            if(text != null)
            {
                if(autostart == true)
                {
                    Tween();
                }
                isInit = true;
            }
        }

        void OnDisable()
        {
            if(isInit == true)
            {
                StopAnimation();
            }
            isStarted = true;
        }

        void StopAnimation()
        {
            if(tweener != null)
            {
                // Completing before the kill applies the end state once; the reset to 0 below then
                // overrides it.
                TweenExtensions.Kill(tweener, true);
                tweener = null;
            }
            this.TextColorAlpha = 0f;
            isStarted = false;
        }

        public void LaunchAnimation(bool isOn = true)
        {
            if(isOn == true)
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

            text.gameObject.SetActive(true);
            this.TextColorAlpha = fromAlpha;
            Color tempColor = text.color;
            tempColor.a = targetAlpha;
            // Each Yoyo loop reverses direction: with fromAlpha 0, targetAlpha 1 and duration 1,
            // the text fades in over one second after the delay, then fades out over the next
            // second, and so on.
            tweener = this.text.DOColor(tempColor, duration).SetLoops(loops, LoopType.Yoyo).SetDelay(delay).SetUpdate(true);
            isStarted = true;
        }
    }  
}
