// Stand-in for UnityEngine.SphereCollider (engine not available here): a sphere around a point of its transform.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 d = position - c;
            return d.sqrMagnitude <= radius * radius ? position : c + d.normalized * radius;
        }

        internal override bool OverlapsBox(Vector3 boxCenter, Vector3 halfExtents, Quaternion orientation)
        {
            Vector3 c = transform.TransformPoint(center);
            return (BoxCollider.ClosestOnBox(boxCenter, halfExtents, orientation, c) - c).sqrMagnitude <= radius * radius;
        }
    }
}
