// Stand-in for UnityEngine.Collider (engine not available here): the base of the shapes Physics queries.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        /// <summary>The point of the collider nearest to position; position itself when it lies inside.</summary>
        public abstract Vector3 ClosestPoint(Vector3 position);

        /// <summary>Whether the box (world centre, half extents, rotation) touches this collider.</summary>
        internal abstract bool OverlapsBox(Vector3 center, Vector3 halfExtents, Quaternion orientation);

        internal bool OverlapsSphere(Vector3 center, float radius)
        {
            return (ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
        }
    }
}
