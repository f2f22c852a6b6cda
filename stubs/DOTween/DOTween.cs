// Stand-in for DOTween (package not available here): creating tweens, the settings chained on them, and the
// update that advances every playing tween (DOTween.ManualUpdate, called once a frame by the engine stand-in).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>Tweens an int from the getter's value at the start to endValue, rounding.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Add(new Tweener(() => getter(), value => setter((int)Math.Round(value)), endValue, duration, null));

        /// <summary>Advances every playing tween that is not nested; one created now starts at the next update.</summary>
        public static void ManualUpdate(float deltaTime)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (tween.IsActive && !tween.IsNested)
                    tween.Goto(tween.Elapsed + deltaTime);
            }

            _tweens.RemoveAll(tween => !tween.IsActive || tween.IsNested);
        }

        /// <summary>Kills every tween; returns how many were active.</summary>
        public static int KillAll(bool complete = false)
        {
            int killed = 0;

            foreach (Tween tween in _tweens)
            {
                killed += tween.IsActive ? 1 : 0;
                tween.Kill();
            }

            _tweens.Clear();
            return killed;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            _tweens.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.Ease = ease;
            return t;
        }

        /// <summary>The callback runs when the tween starts (for a nested one: when its sequence reaches it).</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.StartCallback = action;
            return t;
        }

        /// <summary>The tween goes from fromValue to its end value; setImmediately sets fromValue at once.</summary>
        public static Tweener From(this Tweener t, float fromValue, bool setImmediately = true)
        {
            t.SetFrom(fromValue, setImmediately);
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s.Insert(s.Duration, t, null);

        /// <summary>Puts the tween where the last tween, callback or interval was put (after an interval: its start).</summary>
        public static Sequence Join(this Sequence s, Tween t) => s.Insert(s.LastInsertPosition, t, null);

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) =>
            s.Insert(s.Duration, null, callback);

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.LastInsertPosition = s.Duration;
            s.Duration += interval;
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play on their own from the next update (DOTween's autoplay); nothing here pauses them.</summary>
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Add(new Tweener(() => target.alpha, value => target.alpha = value, endValue, duration, target));
    }
}
