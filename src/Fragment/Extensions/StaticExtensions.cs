/*
 * Float comparisons. The first uses Unity's relative epsilon test, the second an inclusive
 * absolute tolerance, and IsSameDirection an exclusive fixed tolerance of 0.0001.
 */
using UnityEngine;

namespace Fragment.Extensions
{
    public static class StaticExtensions
    {
        public static bool Approximately(this float a, float b)
        {
            return Mathf.Approximately(a, b);
        }
        
        public static bool Approximately(this float a, float b, float maxOffset)
        {
            return Mathf.Abs(a - b) <= maxOffset;
        }

        public static bool IsSameDirection(this float a, float b)
        {
            return Mathf.Abs(a - b) < 0.0001f; // Use a suitable tolerance value
        }
    }
}
