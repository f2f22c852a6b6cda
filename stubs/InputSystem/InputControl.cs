// Stand-in for Unity's Input System package (not available here): devices and their controls (keys, d-pad
// directions), pressed and released by the host or the tests; the state applies at the next InputSystem.Update().
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        private int _pressedUpdate = -1;

        internal InputControl(string name, InputDevice device)
        {
            this.name = name;
            this.device = device ?? (InputDevice)this;
        }

        /// <summary>The name a binding path ends with: "e", "space", "1", "up".</summary>
        public string name { get; }

        public InputDevice device { get; }

        internal bool IsPressed { get; private set; }

        internal bool WasPressedThisFrame => _pressedUpdate == InputSystem.UpdateCount;

        internal void SetPressed(bool pressed)
        {
            IsPressed = pressed;

            if (pressed)
                _pressedUpdate = InputSystem.UpdateCount;
        }

        internal void Release()
        {
            IsPressed = false;
            _pressedUpdate = -1;
        }
    }

    public abstract class InputDevice : InputControl
    {
        private readonly Dictionary<string, InputControl> _controls =
            new Dictionary<string, InputControl>(StringComparer.OrdinalIgnoreCase);

        protected InputDevice(string name, IEnumerable<string> controlNames) : base(name, null)
        {
            foreach (string controlName in controlNames)
                _controls[controlName] = new InputControl(controlName, this);
        }

        internal IEnumerable<InputControl> allControls => _controls.Values;

        /// <summary>Host and test extra: the control goes down at the next InputSystem.Update().</summary>
        public void Press(string controlName) => InputSystem.Queue(GetControl(controlName), true);

        /// <summary>Host and test extra: the control goes up at the next InputSystem.Update().</summary>
        public void Release(string controlName) => InputSystem.Queue(GetControl(controlName), false);

        internal bool TryGetControl(string controlName, out InputControl control) =>
            _controls.TryGetValue(controlName, out control);

        internal InputControl GetControl(string controlName) =>
            TryGetControl(controlName, out InputControl control)
                ? control
                : throw new ArgumentException($"{name} has no control '{controlName}'", nameof(controlName));
    }

    public class Keyboard : InputDevice
    {
        private Keyboard() : base("Keyboard", new[]
        {
            "w", "a", "s", "d", "e", "space", "tab", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9"
        })
        {
        }

        public static Keyboard current { get; } = new Keyboard();
    }

    public class Gamepad : InputDevice
    {
        /// <summary>The d-pad, whose controls are named left, up, right, down (bound as "dpad/up"), and one face button.</summary>
        private Gamepad() : base("Gamepad", new[] { "left", "up", "right", "down", "buttonSouth" })
        {
        }

        public static Gamepad current { get; } = new Gamepad();
    }
}
