/*
 * Moves the player's rigidbody from the movement input. Update samples the input, and FixedUpdate
 * damps horizontal velocity and then adds acceleration along the input.
 */
using UnityEngine;

namespace Entities.Player
{
    [RequireComponent(typeof(Rigidbody))]
    public class PlayerPhysicsController : MonoBehaviour
    {
        [SerializeField] private PlayerMovementController _MovementController;

        [SerializeField] private float _MovementSpeed;
        [SerializeField] private float _Drag;

        private Rigidbody _rb;

        private Vector2 _moveInputDirection;

        private void Awake()
        {
            _rb = GetComponent<Rigidbody>();
        }

        private void Update()
        {
            _moveInputDirection = _MovementController.MovementInput;
        }

        private void FixedUpdate()
        {
            TryApplyDrag();
            TryApplyMoveForce();
        }

        private void TryApplyDrag()
        {
            var velocity = _rb.velocity;
            // Only x and z are damped, so gravity is left alone. With drag 5 and a 0.02 s step,
            // 90% of the speed remains after each step, and speed settles near _MovementSpeed /
            // _Drag.
            velocity.x *= 1 - _Drag * Time.fixedDeltaTime;
            velocity.z *= 1 - _Drag * Time.fixedDeltaTime;
            _rb.velocity = velocity;
        }

        private void TryApplyMoveForce()
        {
            var force = new Vector3(_moveInputDirection.x, 0, _moveInputDirection.y) * _MovementSpeed;

            _rb.AddForce(force, ForceMode.Acceleration);
        }
    }
}
