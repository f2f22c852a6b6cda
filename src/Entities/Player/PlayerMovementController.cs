/*
 * Stores the latest movement input for other components and smoothly turns the visual container to
 * face the last non-zero input direction. A round ending clears the input.
 */
using Entities.Gameplay.Rounds;
using Fragment.Core;
using UnityEngine;

namespace Entities.Player
{
    public class PlayerMovementController : MonoBehaviour
    {
        public Vector2 MovementInput { get; private set; }

        [SerializeField] private Transform _VisualContainer;
        [SerializeField] private float _VisualSmoothing;

        private float _visualRotationSmoothingVelocity;
        private Vector2 _nonZeroMovementInput;

        public void SetMovementDirection(Vector2 input)
        {
            MovementInput = input;
        }

        private void OnEnable()
        {
            // The listener is registered through the Then callback on the RoundManager service
            // lookup, and OnDisable removes it the same way.
            Kernel.WhenService<RoundManager>()
                .Then(manager => manager.RoundEnded.AddListener(OnRoundEnded));
        }

        private void OnDisable()
        {
            Kernel.WhenService<RoundManager>()
                .Then(manager => manager.RoundEnded.RemoveListener(OnRoundEnded));
        }

        private void OnRoundEnded()
        {
            MovementInput = Vector2.zero;
        }

        private void Update()
        {
            if (MovementInput.sqrMagnitude > 0)
            {
                _nonZeroMovementInput = MovementInput;
            }

            // Atan2(x, y) measures the heading from +Z toward +X, so input (1, 0) gives 90 degrees
            // and (0, 1) gives 0. Using the last non-zero input keeps the facing when the player
            // stops.
            float targetAngle = Mathf.Atan2(
                _nonZeroMovementInput.x,
                _nonZeroMovementInput.y) * Mathf.Rad2Deg;

            float adjustedAngle = Mathf.SmoothDampAngle(
                _VisualContainer.eulerAngles.y, targetAngle, ref _visualRotationSmoothingVelocity, _VisualSmoothing);

            _VisualContainer.localEulerAngles = Vector3.up * adjustedAngle;

        }
    }
}
