// Stand-in for UnityEngine.Rigidbody (engine not available here): a body of mass 1 that Physics.Simulate moves.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        /// <summary>Force and Acceleration act over one fixed step, Impulse and VelocityChange at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }

            bool continuous = mode == ForceMode.Force || mode == ForceMode.Acceleration;
            velocity += continuous ? force * Time.fixedDeltaTime : force;
        }

        public void MoveRotation(Quaternion rot) => rotation = rot;
    }
}
