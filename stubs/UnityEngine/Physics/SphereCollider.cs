// Stand-in for UnityEngine.SphereCollider (engine not available here): a sphere around its transform's position.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            Vector3 d = position - c;
            // Unlike Unity, radius is not multiplied by the transform's scale.
            return d.sqrMagnitude <= radius * radius ? position : c + d.normalized * radius;
        }

        internal override bool OverlapsBox(Vector3 boxCenter, Vector3 halfExtents, Quaternion orientation)
        {
            Vector3 c = transform.position;
            return (BoxCollider.ClosestOnBox(boxCenter, halfExtents, orientation, c) - c).sqrMagnitude <= radius * radius;
        }
    }
}
