/*
 * Creates and enables Controls before base.Awake runs, and maps a slot hotkey's control to a
 * zero-based slot index.
 */
using Fragment.Core.Services;
using UnityEngine.InputSystem;

namespace Entities.Input
{
    public class InputManager : AService<InputManager>
    {
        public Controls Controls { get; private set; }

        protected override void Awake()
        {
            Controls = new Controls();
            Controls.Enable();
            base.Awake();
        }

        public static int ParseSlotHotkey(InputAction.CallbackContext context)
        {
            // Keyboard keys are read by their numeric name, so "1" gives slot 0 and "4" gives slot
            // 3.
            if (context.control.device is Keyboard)
                return int.Parse(context.control.name) - 1;

            if (context.control.device is Gamepad)
            {
                switch (context.control.name)
                {
                    case "left": return 0;
                    case "up": return 1;
                    case "right": return 2;
                    case "down": return 3;
                }
            }

            // Any other device or control name returns -1, meaning no slot.
            return -1;
        }
    }
}
