// Stand-in for DOTween (package not available here): the ease types, the delegates and the ease curves.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// The eases the project sets, with the package's values.
    /// </summary>
    public enum Ease
    {
        Linear = 1,
        OutCubic = 9
    }

    public delegate void TweenCallback();

    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>
        /// Eased progress (0 at the start, 1 at the end) of time within duration; time is clamped to the duration.
        /// </summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration,
            float overshootOrAmplitude, float period)
        {
            float t = duration > 0 ? Math.Clamp(time / duration, 0f, 1f) : 1f;

            return easeType switch
            {
                Ease.Linear => t,
                Ease.OutCubic => 1 - (1 - t) * (1 - t) * (1 - t),
                _ => throw new ArgumentOutOfRangeException(nameof(easeType), easeType, "Not supported by this stand-in")
            };
        }
    }
}
