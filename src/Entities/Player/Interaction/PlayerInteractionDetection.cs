/*
 * Runs a box overlap every frame at the detection origin and stores the hits in a fixed buffer of
 * five colliders for other components to read. ColliderCount marks how many entries are current,
 * and the slots after it can still hold colliders from an earlier frame.
 */
using UnityEngine;

namespace Entities.Player.Interaction
{
    public class PlayerInteractionDetection : MonoBehaviour
    {
        private const int DETECTION_MAX = 5;

        [SerializeField] private Transform _DetectionOrigin;
        [SerializeField] private Vector3 _DetectionSize;
        [SerializeField] private LayerMask _DetectionLayerMask;

        public Collider[] Colliders { get; } = new Collider[DETECTION_MAX];

        public int ColliderCount { get; private set; }

        public bool TryDetect<T>(out T result) where T : Component
        {
            for (int i = 0; i < ColliderCount; i++)
            {
                if (Colliders[i].TryGetComponent(out T component))
                {
                    result = component;
                    return true;
                }
            }

            result = null;
            return false;
        }

        private int TryDetect(Collider[] buffer)
        {
            // OverlapBoxNonAlloc takes half extents, which is why the size is halved. It returns
            // at most the buffer length, so any sixth overlapping collider is dropped.
            return Physics.OverlapBoxNonAlloc(
                _DetectionOrigin.position,
                _DetectionSize / 2,
                buffer,
                _DetectionOrigin.rotation,
                _DetectionLayerMask);
        }

        private void Update()
        {
            ColliderCount = TryDetect(Colliders);
        }

        private void OnDrawGizmosSelected()
        {
            if (_DetectionOrigin == null)
                return;

            Gizmos.matrix = Matrix4x4.TRS(
                _DetectionOrigin.position,
                _DetectionOrigin.rotation,
                Vector3.one);

            Gizmos.color = Color.green;
            // Draws the full box size in the origin's local space, then resets the matrix so later
            // gizmos are unaffected.
            Gizmos.DrawWireCube(Vector3.zero, _DetectionSize);

            Gizmos.matrix = Matrix4x4.identity;
        }
    }
}
