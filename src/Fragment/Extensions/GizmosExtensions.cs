/*
 * Gizmo drawing helpers. DrawArrow draws a shaft from start to end plus two barbs meeting at end,
 * spread along the given normal direction.
 */
using UnityEngine;

namespace Fragment.Extensions
{
    public static class GizmosExtensions
    {
        private static Color GizmoColorCache   = Color.white;
        private static Color HandlesColorCache = Color.white;

        public static void PushColor() { }
        
        public static void PopColor() { }

        public static void DrawCylinder(Vector3 position, Vector3 direction, float radius, float height) { }

        public static void DrawArrow(Vector3 start, Vector3 end, Vector3 normalDirection)
        {
            // Points from end back toward start, so the barb base lies on the shaft behind the
            // tip.
            Vector3 straightDirection = start - end;

            normalDirection = normalDirection.normalized;

            float normalMagnitude  = 0.15f;
            float straightMagnitude = 0.25f;

            // Barb sizes are fixed world units, whatever the arrow's length. An arrow from (0,0,0)
            // to (1,0,0) with normal (0,1,0) gets barbs from (0.75,±0.15,0) to the tip.
            Vector3 centerPoint = end + (straightDirection.normalized * straightMagnitude);

            Vector3 leftBarb = centerPoint + (normalDirection * normalMagnitude);
            Vector3 rightBarb = centerPoint - (normalDirection * normalMagnitude);

            // Gizmos.DrawLine only draws when called from OnDrawGizmos or OnDrawGizmosSelected,
            // using the current Gizmos.color.
            Gizmos.DrawLine(start, end);
            Gizmos.DrawLine(leftBarb, end);
            Gizmos.DrawLine(rightBarb, end);
        }
        
        public static void DrawCapsule(Vector3 position, Quaternion rotation, float radius, float height) { }
    }
}
