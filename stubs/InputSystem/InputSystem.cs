// Stand-in for Unity's Input System package (not available here): the update that applies the queued presses
// and releases and drives the enabled actions; the engine stand-in calls Update() once a frame before Update.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        private static readonly List<(InputControl Control, bool Pressed)> _pending =
            new List<(InputControl Control, bool Pressed)>();
        private static readonly List<InputAction> _enabledActions = new List<InputAction>();
        private static readonly InputDevice[] _devices = { Keyboard.current, Gamepad.current };

        /// <summary>How many updates ran: "this frame" for WasPerformedThisFrame and GetKeyDown.</summary>
        internal static int UpdateCount { get; private set; }

        /// <summary>Applies the queued presses and releases in order; each change drives the enabled actions.</summary>
        public static void Update()
        {
            UpdateCount++;
            (InputControl Control, bool Pressed)[] events = _pending.ToArray();
            _pending.Clear();

            foreach ((InputControl control, bool pressed) in events)
            {
                if (control.IsPressed == pressed)
                    continue;

                control.SetPressed(pressed);

                foreach (InputAction action in _enabledActions.ToArray())
                {
                    if (action.enabled)
                        action.OnControlChanged(control);
                }
            }
        }

        /// <summary>Stand-in extra, for a fresh world: every control released and no action enabled, without callbacks.</summary>
        public static void ResetAll()
        {
            _pending.Clear();

            foreach (InputDevice device in _devices)
            {
                foreach (InputControl control in device.allControls)
                    control.Release();
            }

            foreach (InputAction action in _enabledActions.ToArray())
                action.Forget();

            _enabledActions.Clear();
        }

        internal static void Queue(InputControl control, bool pressed) => _pending.Add((control, pressed));

        internal static void Enable(InputAction action) => _enabledActions.Add(action);

        /// <summary>Resolves a binding path such as "&lt;Keyboard&gt;/e" or "&lt;Gamepad&gt;/dpad/up".</summary>
        internal static InputControl FindControl(string path)
        {
            int close = path.IndexOf('>');
            string layout = path.StartsWith("<") && close > 0 ? path.Substring(1, close - 1) : null;
            string controlName = path.Substring(path.LastIndexOf('/') + 1);

            foreach (InputDevice device in _devices)
            {
                if (string.Equals(device.name, layout, StringComparison.OrdinalIgnoreCase)
                    && device.TryGetControl(controlName, out InputControl control))
                    return control;
            }

            throw new ArgumentException($"No control matches the binding path '{path}'", nameof(path));
        }
    }
}
