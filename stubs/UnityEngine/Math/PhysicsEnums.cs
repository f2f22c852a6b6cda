// Stand-in for UnityEngine.ForceMode and UnityEngine.QueryTriggerInteraction (engine not available here).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2,
    }

    /// <summary>Whether a query sees trigger colliders; UseGlobal sees them (the engine's default setting).</summary>
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2,
    }
}
