/*
 * Slides the object's local position to a target on unscaled time, using a separate DOTween tween
 * for each axis; Z moves only when isUseZ is set. The position read at each OnEnable is put back
 * on disable, so every showing starts from the same place. Start makes the first move and sets
 * isInit, which lets later OnEnable calls replay it; the first OnEnable only records the position.
 */
using UnityEngine;
using DG.Tweening;
using DG;

namespace Mivezo.UI.Popup
{
    public class MoveAnimUI : MonoBehaviour
    {
        [SerializeField]
        private Vector3 targetPosition = Vector3.zero;
        [SerializeField]
        private bool isUseZ = false;
        [SerializeField]
        private float duration = 2f;
        [SerializeField]
        private float delay = 0.3f;

        [SerializeField]
        private Ease easeType = Ease.Linear;

        /// <summary>
        /// Serialized, but replaced with the live local position on each OnEnable.
        /// </summary>
        [SerializeField]
        private Vector3 storedPosition = Vector3.zero;

        public Vector3 TargetPosition
        {
            get { return targetPosition; }
        }

        private bool isInit = false;
        private Tweener moveTweenX;
        private Tweener moveTweenY;
        private Tweener moveTweenZ;

        void OnEnable()
        {
            storedPosition = this.transform.localPosition;
            if(isInit == true)
            {
                // All the axes share duration, delay and ease, so they start and arrive together.
                moveTweenX = this.transform.DOLocalMoveX(targetPosition.x, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
                moveTweenY = this.transform.DOLocalMoveY(targetPosition.y, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
                if(isUseZ == true)
                {
                    moveTweenZ = this.transform.DOLocalMoveZ(targetPosition.z, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
                }
            }
        }

        void Start()
        {
            moveTweenX = this.transform.DOLocalMoveX(targetPosition.x, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            moveTweenY = this.transform.DOLocalMoveY(targetPosition.y, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            if(isUseZ == true)
            {
                moveTweenZ = this.transform.DOLocalMoveZ(targetPosition.z, duration).SetDelay(delay).SetEase(easeType).SetUpdate(true);
            }
            isInit = true;
        }

        void OnDisable()
        {
            // Rewind(true) returns each tweened axis to its start value; the stored-position write
            // that follows sets every axis, tweened or not.
            moveTweenX.Rewind(true);
            moveTweenY.Rewind(true);
            if(isUseZ == true)
            {
                moveTweenZ.Rewind(true);
            }
            this.transform.localPosition = storedPosition;
        }
    }  
}
