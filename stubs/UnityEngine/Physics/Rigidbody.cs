// Stand-in for UnityEngine.Rigidbody (engine not available here): a body of mass 1 that Physics.Simulate moves.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }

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

        /// <summary>Acceleration acts over one fixed step.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                velocity += force * Time.fixedDeltaTime;
            }
        }

        public void MoveRotation(Quaternion rot) => rotation = rot;
    }
}
