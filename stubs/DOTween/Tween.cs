// Stand-in for DOTween (DG.Tweening): tweens, moved by the engine's frame loop after Update. A tween waits
// its delay, reads its start value, moves towards its end value over its duration (eased, looped), and is
// killed when it completes or when its target is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object _target;
        internal float _duration;
        internal float _delay;
        internal float _elapsedDelay;
        internal float _position;
        internal int _loops = 1;
        internal int _completedLoops;
        internal LoopType _loopType = LoopType.Restart;
        internal Ease _ease = Ease.OutQuad;
        internal bool _unscaledTime;
        internal bool _relative;
        internal bool _playing = true;
        internal bool _started;
        internal bool _killed;
        internal bool _completed;
        internal TweenCallback _onStart;
        internal TweenCallback _onUpdate;
        internal TweenCallback _onComplete;

        // Reads the start value; called when the delay is over.
        internal abstract void Startup();

        // Sets the target to the value at the eased fraction t of the way from start to end.
        internal abstract void Apply(float t);

        internal void Advance(float deltaTime)
        {
            if (_killed || !_playing)
            {
                return;
            }
            if (_elapsedDelay < _delay)
            {
                _elapsedDelay += deltaTime;
                if (_elapsedDelay < _delay)
                {
                    return;
                }
                deltaTime = _elapsedDelay - _delay;
            }
            if (!_started)
            {
                Begin();
            }
            _position += deltaTime;
            while (_position >= _duration)
            {
                if (_loops >= 0 && _completedLoops + 1 >= Math.Max(_loops, 1))
                {
                    Complete();
                    return;
                }
                _completedLoops++;
                _position -= _duration;
                if (_duration <= 0f)
                {
                    break;
                }
            }
            Apply(Evaluate(_duration > 0f ? _position / _duration : 1f, _completedLoops));
            if (_onUpdate != null)
            {
                _onUpdate();
            }
        }

        // Goes to the end of the last loop and ends the tween; a tween that loops for ever has no end.
        internal void Complete()
        {
            if (_killed || _loops < 0)
            {
                return;
            }
            if (!_started)
            {
                Begin();
            }
            Apply(Evaluate(1f, Math.Max(_loops, 1) - 1));
            _killed = true;
            _completed = true;
            if (_onComplete != null)
            {
                _onComplete();
            }
        }

        // The start, once the delay is over: the start value is read and the start callback called.
        private void Begin()
        {
            _started = true;
            Startup();
            if (_onStart != null)
            {
                _onStart();
            }
        }

        internal void RewindToStart(bool includeDelay)
        {
            if (_killed)
            {
                return;
            }
            if (_started)
            {
                Apply(Evaluate(0f, 0));
            }
            _position = 0f;
            _completedLoops = 0;
            if (includeDelay)
            {
                _elapsedDelay = 0f;
            }
            _playing = false;
        }

        private float Evaluate(float t, int loop)
        {
            if (_loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            switch (_ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                // The back eases overshoot by DOTween's default amount, 1.70158.
                case Ease.InBack:
                    return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBack:
                    return 1f + (t - 1f) * (t - 1f) * (2.70158f * (t - 1f) + 1.70158f);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // A tween of one value, read and written through the target's getter and setter.
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        private readonly T _end;
        private T _start;
        private T _to;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            _target = target;
            _getter = getter;
            _setter = setter;
            _end = end;
            _duration = duration;
            _lerp = lerp;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            _start = _getter();
            _to = _relative ? Add(_start, _end) : _end;
        }

        internal override void Apply(float t)
        {
            _setter(_lerp(_start, _to, t));
        }

        // A relative tween's end is its start moved by the end value.
        private static T Add(T a, T b)
        {
            if (a is float)
            {
                return (T)(object)((float)(object)a + (float)(object)b);
            }
            if (a is Vector3)
            {
                return (T)(object)((Vector3)(object)a + (Vector3)(object)b);
            }
            return b;
        }
    }

    public static class TweenSettingsExtensions
    {
        // The end value is taken as a change from the start value.
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t._relative = true;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t._delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t._ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        // true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t._unscaledTime = isIndependentUpdate;
            return t;
        }

        // -1 loops for ever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t._loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t._loops = loops;
            t._loopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // complete: first sends the target to its end value.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete)
            {
                t.Complete();
            }
            t._killed = true;
        }

        // Whether the tween reached its end (a tween killed before its end has not).
        public static bool IsComplete(this Tween t)
        {
            return t._completed;
        }

        // Waits in a coroutine, a frame at least, until the tween has run that many loops in all, or has ended.
        public static IEnumerator WaitForElapsedLoops(this Tween t, int elapsedLoops)
        {
            do
            {
                yield return null;
            }
            while (!t._killed && t._completedLoops < elapsedLoops);
        }

        // Sends the target back to its start value and pauses the tween.
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            t.RewindToStart(includeDelay);
        }
    }
}

namespace DG.Tweening.Core
{
    // Moves the live tweens each frame; a tween whose target was destroyed is killed, as in DOTween's safe mode.
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static TweenManager()
        {
            UnityEngine.Engine.LibraryUpdate += Update;
            UnityEngine.Engine.LibraryReset += _tweens.Clear;
        }

        // Kills the live tweens of the target (complete: sent to their end first); how many there were.
        internal static int Kill(object target, bool complete)
        {
            int killed = 0;
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!tween._killed && ReferenceEquals(tween._target, target))
                {
                    if (complete)
                    {
                        tween.Complete();
                    }
                    tween._killed = true;
                    killed++;
                }
            }
            return killed;
        }

        internal static void Add(Tween tween)
        {
            _tweens.Add(tween);
        }

        private static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                UnityEngine.Object target = tween._target as UnityEngine.Object;
                if ((object)target != null && !target)
                {
                    tween._killed = true;
                }
                if (tween._killed)
                {
                    _tweens.Remove(tween);
                    continue;
                }
                tween.Advance(tween._unscaledTime ? unscaledDeltaTime : deltaTime);
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Only declares the namespace, which the game names in a using (an empty namespace would not reach
    // another assembly).
    internal static class NamespaceMarker
    {
    }
}
