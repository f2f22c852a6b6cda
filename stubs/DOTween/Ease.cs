// Stand-in for DOTween (package not available here): the ease types, the delegates and the ease curves.
using System;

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
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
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
        private const float BOUNCE_SCALE = 7.5625f;
        private const float BOUNCE_SPAN = 2.75f;

        /// <summary>
        /// Eased progress (0 at the start, 1 at the end) of time within duration; time is clamped to the duration.
        /// Unset takes DOTween's default ease, OutQuad. Elastic and Flash eases are not supported here.
        /// </summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration,
            float overshootOrAmplitude, float period)
        {
            if (easeType == Ease.INTERNAL_Custom)
                return customEase(time, duration, overshootOrAmplitude, period);

            float t = duration > 0 ? Math.Clamp(time / duration, 0f, 1f) : 1f;

            if (t >= 1 || easeType == Ease.INTERNAL_Zero)
                return 1;

            if (t <= 0)
                return 0;

            if (easeType == Ease.Linear)
                return t;

            if (easeType == Ease.Unset)
                easeType = Ease.OutQuad;

            float s = easeType == Ease.InOutBack ? overshootOrAmplitude * 1.525f : overshootOrAmplitude;
            int index = easeType - Ease.InSine;

            // The "In" curve of the family; "Out" and "InOut" are built from it.
            Func<float, float> easeIn = (index / 3) switch
            {
                0 => x => 1 - MathF.Cos(x * MathF.PI / 2),
                1 => x => x * x,
                2 => x => x * x * x,
                3 => x => x * x * x * x,
                4 => x => x * x * x * x * x,
                5 => x => MathF.Pow(2, 10 * (x - 1)),
                6 => x => 1 - MathF.Sqrt(1 - x * x),
                8 => x => x * x * ((s + 1) * x - s),
                9 => x => 1 - OutBounce(1 - x),
                _ => throw new ArgumentOutOfRangeException(nameof(easeType), easeType, "Not supported by this stand-in")
            };

            return (index % 3) switch
            {
                0 => easeIn(t),
                1 => 1 - easeIn(1 - t),
                _ => t < 0.5f ? easeIn(2 * t) / 2 : 1 - easeIn(2 - 2 * t) / 2
            };
        }

        private static float OutBounce(float x)
        {
            if (x < 1 / BOUNCE_SPAN)
                return BOUNCE_SCALE * x * x;

            (float offset, float floor) = x < 2 / BOUNCE_SPAN ? (1.5f, 0.75f)
                : x < 2.5f / BOUNCE_SPAN ? (2.25f, 0.9375f)
                : (2.625f, 0.984375f);
            float shifted = x - offset / BOUNCE_SPAN;

            return BOUNCE_SCALE * shifted * shifted + floor;
        }
    }
}
