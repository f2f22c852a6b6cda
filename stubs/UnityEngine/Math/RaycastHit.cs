// Stand-in for UnityEngine.RaycastHit (engine not available here): what a cast hit, where and how far along.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }
}
