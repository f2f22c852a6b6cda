// Stand-in for UnityEngine.RaycastHit (engine not available here): what a cast hit and how far along.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public float distance { get; set; }
    }
}
