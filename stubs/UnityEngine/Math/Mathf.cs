// Stand-in for UnityEngine.Mathf (engine not available here): float helpers in the engine's terms (degrees).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) => Math.Abs(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Ceil(float f) => MathF.Ceiling(f);
        public static float Max(float a, float b) => a > b ? a : b;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0, 1);

        /// <summary>Equal within a millionth of the larger magnitude (or a few float epsilons near zero).</summary>
        public static bool Approximately(float a, float b)
        {
            return Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8);
        }

        /// <summary>t wrapped into 0..length.</summary>
        public static float Repeat(float t, float length)
        {
            return Clamp(t - MathF.Floor(t / length) * length, 0, length);
        }

        /// <summary>Shortest signed difference from current to target, in degrees (-180..180].</summary>
        public static float DeltaAngle(float current, float target)
        {
            float d = Repeat(target - current, 360);
            return d > 180 ? d - 360 : d;
        }

        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
        }

        /// <summary>
        /// Moves current towards target as a critically damped spring that takes about smoothTime to
        /// arrive; it never overshoots the target.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime,
            float maxSpeed, float deltaTime)
        {
            smoothTime = Max(0.0001f, smoothTime);
            float omega = 2 / smoothTime;
            float maxOffset = maxSpeed * smoothTime;
            float x0 = Clamp(current - target, -maxOffset, maxOffset);
            float v0 = currentVelocity;

            // Exact solution of x'' = -2*omega*x' - omega^2*x after deltaTime.
            float decay = MathF.Exp(-omega * deltaTime);
            float k = (v0 + omega * x0) * deltaTime;
            float x = (x0 + k) * decay;
            currentVelocity = (v0 - omega * k) * decay;

            if (x0 != 0 && x * x0 <= 0)
            {
                currentVelocity = 0;
                return target;
            }

            return target + x;
        }

        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            target = current + DeltaAngle(current, target);
            return SmoothDamp(current, target, ref currentVelocity, smoothTime);
        }
    }
}
