/*
 * Rotates the object to a local Euler target with DOTween on unscaled time, optionally looping
 * forever, and restores the rotation it had at enable time when disabled. FastBeyond360 lets a
 * target above 360 degrees spin through whole turns instead of taking the shortest path. Start
 * makes the first run, and OnEnable replays it only once isInit is set.
 */
using UnityEngine;
using DG.Tweening;
using DG;

namespace Mivezo.UI.Popup
{
    public class RotateAnimUI : MonoBehaviour
    {
        [SerializeField]                                  
        private Vector3 targetRotation = Vector3.zero;    
        [SerializeField]
        private float duration = 2f;
        [SerializeField]
        private float delay = 0.3f;
        [SerializeField]
        private bool _loop = false;

        [SerializeField]
        private Ease easeType = Ease.Linear;
        
        private Quaternion storedRotation = Quaternion.identity;

        private bool isInit = false;
        private Tweener rotateTween;

        void OnEnable()
        {
            storedRotation = this.transform.localRotation;
            if (isInit == true)
            {
                rotateTween = this.transform.DOLocalRotate(targetRotation, duration, RotateMode.FastBeyond360).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            }
            if (_loop == true)
            {
                // -1 makes the spin repeat without end until OnDisable rewinds it.
                rotateTween.SetLoops(-1);
            }
        }

        void Start()
        {
            rotateTween = this.transform.DOLocalRotate(targetRotation, duration, RotateMode.FastBeyond360).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            if (_loop == true)
            {
                rotateTween.SetLoops(-1);
            }
            isInit = true;
        }

        void OnDisable()
        {
            // Rewinding moves the rotation back to where the tween began; the value stored in
            // OnEnable then sets it exactly.
            rotateTween.Rewind(true);
            this.transform.localRotation = storedRotation;
        }
    } 
}
