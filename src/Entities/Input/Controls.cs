using UnityEngine.InputSystem;

namespace Entities.Input
{
    /// <summary>
    /// Stands for the wrapper that the input package generates from the project's input actions: the Player
    /// action map with the same actions and keyboard bindings, written out plainly.
    /// </summary>
    public class Controls
    {
        public PlayerActions Player { get; } = new PlayerActions();

        public void Enable()
        {
            Player.Enable();
        }

        public class PlayerActions
        {
            /// <summary>
            /// Vector2 from W A S D.
            /// </summary>
            public InputAction Move { get; } = new InputAction("Move", InputActionType.Value);
            public InputAction Interact { get; } = new InputAction("Interact", InputActionType.Button, "<Keyboard>/e");
            public InputAction Pickup { get; } = new InputAction("Pickup", InputActionType.Button, "<Keyboard>/space");

            /// <summary>
            /// Held: started on press, canceled on release.
            /// </summary>
            public InputAction Blueprints { get; } = new InputAction("Blueprints", InputActionType.Button, "<Keyboard>/tab");

            public PlayerActions()
            {
                Move.AddCompositeBinding("2DVector")
                    .With("Up", "<Keyboard>/w")
                    .With("Down", "<Keyboard>/s")
                    .With("Left", "<Keyboard>/a")
                    .With("Right", "<Keyboard>/d");
            }

            public void Enable()
            {
                Move.Enable();
                Interact.Enable();
                Pickup.Enable();
                Blueprints.Enable();
            }
        }
    }
}
