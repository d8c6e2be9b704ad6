// Stand-in for DOTween (DG.Tweening): the shortcuts that tween an engine object's value.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Kills the target's tweens (complete: sent to their end first); how many there were.
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        }

        // The same scale on every axis.
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localScale.x, v => target.localScale = new Vector3(v, target.localScale.y, target.localScale.z), endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localPosition.x, v => target.localPosition = new Vector3(v, target.localPosition.y, target.localPosition.z), endValue, duration, Mathf.LerpUnclamped);
        }

        // With snapping the value moves in whole units.
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, snapping ? Mathf.Round(v) : v, target.localPosition.z), endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localPosition.z, v => target.localPosition = new Vector3(target.localPosition.x, target.localPosition.y, v), endValue, duration, Mathf.LerpUnclamped);
        }

        // FastBeyond360 turns through the angles as given (720 is two turns); Fast takes the shortest way.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new ValueTweener<Vector3>(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, (from, to, t) =>
            {
                if (mode == RotateMode.Fast)
                {
                    to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
                }
                return Vector3.LerpUnclamped(from, to, t);
            });
        }

        public static Tweener DOColor(this TextMesh target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, v => target.color = v, endValue, duration, LerpColor);
        }

        internal static Color LerpColor(Color a, Color b, float t)
        {
            return a + (b - a) * t;
        }
    }
}
