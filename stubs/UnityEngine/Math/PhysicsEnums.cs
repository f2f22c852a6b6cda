// Stand-in for UnityEngine.ForceMode and UnityEngine.QueryTriggerInteraction (engine not available here).
namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration = 5,
    }

    /// <summary>Whether a query sees trigger colliders; every collider here is solid.</summary>
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Collide = 2,
    }
}
