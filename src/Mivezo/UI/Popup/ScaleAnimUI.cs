/*
 * Scales the object from its current local scale to targetScale with DOTween on unscaled time. The
 * tween replays on each later enable, and the scale recorded at enable time is restored on
 * disable.
 */
using UnityEngine;
using DG.Tweening;
using DG;

namespace Mivezo.UI.Popup
{
    public class ScaleAnimUI : MonoBehaviour
    {  
        [SerializeField]                                
        private Vector3 targetScale = Vector3.zero;     
        [SerializeField]
        private float duration = 2f;
        [SerializeField]
        private float delay = 0.3f;
        [SerializeField]
        private Ease easeType = Ease.Linear;

        [SerializeField]
        private Vector3 storedScale = Vector3.zero;

        private bool isInit = false;
        private Tweener scaleTween;

        public float Delay
        {
            get { return delay; }
            // The delay is read only when a tween is built, so a new value affects the next enable
            // and not a tween already running.
            set { delay = value; }
        }

        void OnEnable()
        {
            storedScale = this.transform.localScale;
            if(isInit == true)
            {
                scaleTween = this.transform.DOScale(targetScale, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            }
        }

        void Start()
        {
            scaleTween = this.transform.DOScale(targetScale, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            isInit = true;
        }

        void OnDisable()
        {
            scaleTween.Rewind(true);
            this.transform.localScale = storedScale;
        }
    }   
}
