/*
 * Default player state. On every update it passes movement input to the movement controller, and
 * it routes the interact and pickup actions. Handlers are attached on enter and detached on exit,
 * so they run only while this state is current.
 */
using Entities.Input;
using Entities.Player.Interaction;
using Fragment.Core;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Entities.Player.States
{
    [System.Serializable]
    public class PlayerDefaultState : PlayerState
    {
        [SerializeField] private PlayerMovementController _MovementController;
        [SerializeField] private AInteractionController _InteractionController;
        [SerializeField] private PlayerPickupController _PickupController;

        private InputAction _moveInputAction;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            InputManager inputManager = Kernel.Service<InputManager>();

            // The Move action is cached on enter and polled in OnStateUpdate rather than handled
            // through callbacks.
            _moveInputAction = inputManager.Controls.Player.Move;

            inputManager.Controls.Player.Interact.performed += OnInteract;
            inputManager.Controls.Player.Pickup.performed += OnPickup;
        }

        public override void OnStateExit()
        {
            InputManager inputManager = Kernel.Service<InputManager>();
            
            // Handlers are removed before base dispatches StateExited, so listeners to that signal
            // find input already detached.
            inputManager.Controls.Player.Interact.performed -= OnInteract;
            inputManager.Controls.Player.Pickup.performed -= OnPickup;
            
            base.OnStateExit();
        }

        public override void OnStateUpdate()
        {
            base.OnStateUpdate();

            Vector2 moveDirection = _moveInputAction.ReadValue<Vector2>();

            ProcessMovementInput(moveDirection);
        }

        private void OnInteract(InputAction.CallbackContext ctx)
        {
            _InteractionController.Interact(InteractionType.Default);
        }

        private void OnPickup(InputAction.CallbackContext ctx)
        {
            // Pickup input tries three things in order: an interactable's Alternative interaction,
            // such as handing a held item to a recycler, then picking up the nearest item, then
            // throwing the held item. Picking up fails while an item is held, and that is what
            // lets the throw branch run.
            if (_InteractionController.Interact(InteractionType.Alternative))
                return;

            if (_PickupController.Interact(InteractionType.Alternative))
                return;

            if (_PickupController.CurrentlyHeldItem != null)
                _PickupController.Throw();
        }

        private void ProcessMovementInput(Vector2 input)
        {
            _MovementController.SetMovementDirection(input);
        }
    }
}
