// Stand-in for DOTween (package not available here): tweens driven by DOTween.ManualUpdate, which the
// engine stand-in calls once a frame; tweens nested in a sequence are driven by the sequence.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public abstract class Tween
    {
        private bool _started;

        internal Tween(float duration, UnityEngine.Object target, Ease ease)
        {
            Duration = duration;
            Target = target;
            Ease = ease;
        }

        internal float Duration { get; set; }
        internal float Elapsed { get; private set; }
        internal Ease Ease { get; set; }
        internal TweenCallback StartCallback { get; set; }
        internal bool IsNested { get; set; }

        /// <summary>False once complete or killed.</summary>
        internal bool IsActive { get; private set; } = true;

        /// <summary>The object tweened; once it is destroyed the tween is killed.</summary>
        internal UnityEngine.Object Target { get; }

        internal void Kill() => IsActive = false;

        /// <summary>Moves to the given time since its start (within its duration), starting first if it has not.</summary>
        internal void Goto(float time)
        {
            if (!IsActive)
                return;

            if (Target is not null && Target == null)
            {
                Kill();
                return;
            }

            if (!_started)
            {
                _started = true;
                Startup();
                StartCallback?.Invoke();
            }

            Elapsed = Math.Clamp(time, 0f, Duration);
            Apply(EaseManager.Evaluate(Ease, null, Elapsed, Duration, 0f, 0f));

            if (Elapsed >= Duration)
                IsActive = false;
        }

        protected virtual void Startup()
        {
        }

        /// <summary>Shows the eased progress (0..1).</summary>
        protected abstract void Apply(float progress);
    }

    /// <summary>Tweens a float value (ints are rounded by their setter) from its start value to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly Func<float> _getter;
        private readonly Action<float> _setter;
        private readonly float _endValue;
        private float _startValue;
        private float? _fromValue;

        internal Tweener(Func<float> getter, Action<float> setter, float endValue, float duration,
            UnityEngine.Object target) : base(duration, target, Ease.Linear)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
        }

        internal void SetFrom(float fromValue, bool setImmediately)
        {
            _fromValue = fromValue;

            if (setImmediately)
                _setter(fromValue);
        }

        protected override void Startup() => _startValue = _fromValue ?? _getter();

        protected override void Apply(float progress) => _setter(_startValue + (_endValue - _startValue) * progress);
    }

    /// <summary>A timeline of tweens and callbacks; a callback fires when the timeline passes its position.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(float Position, Tween Tween, TweenCallback Callback)> _items =
            new List<(float Position, Tween Tween, TweenCallback Callback)>();
        private float _position = -1;

        internal Sequence() : base(0, null, Ease.Linear)
        {
        }

        /// <summary>Where the last tween, callback or interval was put: where Join puts the next tween.</summary>
        internal float LastInsertPosition { get; set; }

        internal Sequence Insert(float position, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.IsNested = true;
                Duration = Math.Max(Duration, position + tween.Duration);
            }

            _items.Add((position, tween, callback));
            LastInsertPosition = position;
            return this;
        }

        protected override void Apply(float progress)
        {
            float position = progress * Duration;

            for (int i = 0; i < _items.Count; i++)
            {
                (float start, Tween tween, TweenCallback callback) = _items[i];

                if (start > position)
                    continue;

                if (tween != null)
                    tween.Goto(position - start);
                else if (start > _position)
                    callback?.Invoke();
            }

            _position = position;
        }
    }
}
