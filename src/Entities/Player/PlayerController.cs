/*
 * Drives the player's state machine. Activate enters the default state, Disable exits the current
 * state by setting none, and Update forwards to the active state every frame.
 */
using UnityEngine;

namespace Entities.Player
{
    [RequireComponent(typeof(PlayerPhysicsController))]
    public class PlayerController : MonoBehaviour
    {
        [SerializeField] private PlayerStateMachine _StateMachine;

        private PlayerPhysicsController _physicsController;

        public void Activate()
        {
            _StateMachine.SetState(_StateMachine.DefaultState);
        }

        public void Disable()
        {
            _StateMachine.SetState(null);
        }

        private void Update()
        {
            _StateMachine.Update();
        }
    }
}
