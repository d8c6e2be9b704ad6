// Stand-in for DOTween (DG.Tweening): the generic tween of a value through a getter and a setter, and the
// start callback (once the delay is over), the update callback, called each frame the tween moves, and the
// completion callback.
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new ValueTweener<int>(null, () => getter(), v => setter(v), endValue, duration,
                (from, to, t) => Mathf.RoundToInt(Mathf.LerpUnclamped(from, to, t)));
        }
    }

    public static class TweenCallbackExtensions
    {
        // Called once the tween starts, after its delay.
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onUpdate = action;
            return t;
        }

        // Called once the tween reaches its end.
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onComplete = action;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
