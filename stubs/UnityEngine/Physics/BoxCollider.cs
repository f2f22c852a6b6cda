// Stand-in for UnityEngine.BoxCollider (engine not available here): a box turned with its transform (no scale).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A box that Physics reaches through Collider. ClosestPoint clamps the point in the box's
    /// rotated local frame. OverlapsBox tries fifteen separating axes and skips the near-zero
    /// crossings that parallel edges give.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            return ClosestOnBox(transform.TransformPoint(center), size * 0.5f, transform.rotation, position);
        }

        internal override bool OverlapsBox(Vector3 boxCenter, Vector3 halfExtents, Quaternion orientation)
        {
            // Separating axis test: the faces of both boxes and the crossings of their edges.
            Vector3[] a = Axes(orientation);
            Vector3[] b = Axes(transform.rotation);
            Vector3 half = size * 0.5f;
            Vector3 d = transform.TransformPoint(center) - boxCenter;
            for (int i = 0; i < 15; i++)
            {
                Vector3 l = i < 3 ? a[i] : i < 6 ? b[i - 3] : Vector3.Cross(a[(i - 6) / 3], b[(i - 6) % 3]);
                if (l.sqrMagnitude > 1e-8f
                    && Math.Abs(Vector3.Dot(d, l)) > Extent(a, halfExtents, l) + Extent(b, half, l))
                {
                    return false;
                }
            }

            return true;
        }

        internal static Vector3 ClosestOnBox(Vector3 boxCenter, Vector3 half, Quaternion rotation, Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - boxCenter);
            local = new Vector3(
                Mathf.Clamp(local.x, -half.x, half.x),
                Mathf.Clamp(local.y, -half.y, half.y),
                Mathf.Clamp(local.z, -half.z, half.z));
            return boxCenter + rotation * local;
        }

        private static Vector3[] Axes(Quaternion q) => new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };

        // Half the length of the box's shadow on axis l.
        private static float Extent(Vector3[] axes, Vector3 half, Vector3 l)
        {
            return Math.Abs(half.x * Vector3.Dot(axes[0], l)) + Math.Abs(half.y * Vector3.Dot(axes[1], l))
                + Math.Abs(half.z * Vector3.Dot(axes[2], l));
        }
    }
}
