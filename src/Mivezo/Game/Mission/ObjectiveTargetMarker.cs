/*
 * Makes its object pulse forever between its starting scale and 70% of it. Each frame it eases the
 * scale toward the current target with SmoothDamp (0.5 s smoothing), and it swaps the target when
 * the squared difference drops below 0.01.
 */
namespace Mivezo.Game.Mission
{
    using UnityEngine;

    public class ObjectiveTargetMarker : MonoBehaviour
    {
        /// <summary>
        /// Stays `None` until `Start` begins the first shrink.
        /// </summary>
        private State _state = State.None;

        private Transform _transform;

        private Vector3 _baseScale;

        private Vector3 _targetScale;

        private Vector3 _velocity;

        void Start()
        {
            this._state = State.Decrease;
            this._transform = this.transform;
            this._baseScale = this._transform.localScale;
            // The shrink target is 70% of the base scale; for example, a base of 1 gives 0.7.
            this._targetScale =  this._baseScale * 0.7f;
            this._velocity = Vector3.zero;
        }

        void Update()
        {
            // This threshold is a squared distance, so the target swaps once the scale is within
            // 0.1 units of it.
            if (Vector3.SqrMagnitude(this._transform.localScale - this._targetScale) < 0.01f)
            {
                if (this._state == State.Decrease)
                {
                    this._state = State.Increase;
                    this._targetScale = _baseScale;
                }
                else
                    if (this._state == State.Increase)
                    {
                        this._state = State.Decrease;
                        this._targetScale = this._baseScale * 0.7f;
                    }
            }

            this._transform.localScale = Vector3.SmoothDamp(this._transform.localScale, this._targetScale, ref this._velocity, 0.5f);
        }


        enum State
        {
            None,
            Increase, 
            Decrease,
        }
    }
}
