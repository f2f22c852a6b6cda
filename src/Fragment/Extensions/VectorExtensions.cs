using UnityEngine;

namespace Fragment.Extensions
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Each component is compared on its own with Mathf.Approximately.
        /// </summary>
        public static bool Approximately(this Vector3 a, Vector3 b)
        {
            return a.x.Approximately(b.x) && a.y.Approximately(b.y) && a.z.Approximately(b.z);
        }
        
        public static Vector3 GetPerpendicularVectorWithAngle(Vector3 inputVector, float angleDegrees)
        {
            inputVector.Normalize();
            
            // Crossing with world up would give zero when the input is up or down, so forward is used
            // there. The result is not unit length: for input (1,1,0) it is about 0.707 long.
            Vector3 perpendicularVector = Vector3.Cross(inputVector, inputVector.Approximately(Vector3.up) || inputVector.Approximately(Vector3.down) ? Vector3.forward : Vector3.up);
            // Rotates about the input axis; for input forward and angle 0 the result is (-1,0,0).
            Vector3 randomPerpendicularVector = Quaternion.AngleAxis(angleDegrees, inputVector) * perpendicularVector;
            
            return randomPerpendicularVector;
        }

        /// <summary>
        /// Tolerance is in degrees and inclusive.
        /// </summary>
        public static bool IsSameDirection(this Vector3 v, Vector3 other, float tolerance = 0.01f)
        {
            // Calculate the angle between the two vectors
            float angle = Vector3.Angle(v, other);

            // Check if the angle is within the tolerance range
            return angle <= tolerance;
        }

        public static bool IsSameDirection(this Vector2 v, Vector2 other, float tolerance = 0.01f)
        {
            // Calculate the angle between the two vectors
            float angle = Vector2.Angle(v, other);

            // Check if the angle is within the tolerance range
            return angle <= tolerance;
        }

        /// <summary>
        /// Vectors are structs, so these setters change a copy and the caller's value stays as it
        /// was.
        /// </summary>
        public static Vector3 WithX(this Vector3 v, float x)
        {
            v.x = x;
            return v;
        }
        
        public static Vector3 WithY(this Vector3 v, float y)
        {
            v.y = y;
            return v;
        }
        
        public static Vector3 WithZ(this Vector3 v, float z)
        {
            v.z = z;
            return v;
        }

        public static Vector2 WithX(this Vector2 v, float x)
        {
            v.x = x;
            return v;
        }
        
        public static Vector2 WithY(this Vector2 v, float y)
        {
            v.y = y;
            return v;
        }
    }
}
