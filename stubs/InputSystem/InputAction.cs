// Stand-in for Unity's Input System package (not available here): actions bound to the stand-in controls,
// with the started / performed / canceled callbacks of Button and Value actions.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The package also has a PassThrough type, which this stub lacks.
    /// </summary>
    public enum InputActionType
    {
        Value,
        Button
    }

    /// <summary>
    /// Only the three phases a callback carries; the package's enum also has Disabled and Waiting,
    /// which this stub never reports.
    /// </summary>
    public enum InputActionPhase
    {
        Started,
        Performed,
        Canceled
    }

    public class InputAction
    {
        /// <summary>Each bound control with the direction it adds while pressed ((1, 0) outside a composite).</summary>
        private readonly List<(InputControl Control, float X, float Y)> _bindings =
            new List<(InputControl Control, float X, float Y)>();
        private float _x;
        private float _y;
        private int _performedUpdate = -1;

        public InputAction(string name = null, InputActionType type = default, string binding = null)
        {
            this.name = name;
            this.type = type;

            if (binding != null)
                this.AddBinding(binding);
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public string name { get; }
        public InputActionType type { get; }
        public bool enabled { get; private set; }

        public void Enable()
        {
            if (enabled)
                return;

            enabled = true;
            InputSystem.Enable(this);
        }

        /// <summary>A composite reads as the normalized sum of its pressed parts.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            // Only Vector2 can be read here; the package also reads other value types, such as a
            // float from a button action, where this stub throws.
            if (typeof(TValue) == typeof(Vector2))
                return (TValue)(object)new Vector2(_x, _y);

            throw new InvalidOperationException($"Cannot read a {typeof(TValue).Name} from action '{name}'");
        }

        public bool WasPerformedThisFrame() => _performedUpdate == InputSystem.UpdateCount;

        internal void AddPart(InputControl control, float x, float y) => _bindings.Add((control, x, y));

        internal void Forget()
        {
            enabled = false;
            _x = _y = 0;
            _performedUpdate = -1;
        }

        internal void OnControlChanged(InputControl control)
        {
            if (!_bindings.Exists(binding => binding.Control == control))
                return;

            float x = 0;
            float y = 0;

            foreach ((InputControl bound, float partX, float partY) in _bindings)
            {
                if (bound.IsPressed)
                {
                    x += partX;
                    y += partY;
                }
            }

            float length = MathF.Sqrt(x * x + y * y);
            bool wasActuated = _x != 0 || _y != 0;
            bool isActuated = length > 0;
            bool changed = isActuated != wasActuated || (isActuated && (x / length != _x || y / length != _y));

            _x = isActuated ? x / length : 0;
            _y = isActuated ? y / length : 0;

            if (wasActuated && !isActuated)
                Fire(InputActionPhase.Canceled, control);
            else if (!wasActuated && isActuated)
            {
                Fire(InputActionPhase.Started, control);
                Fire(InputActionPhase.Performed, control);
            }
            else if (type == InputActionType.Value && changed)
                Fire(InputActionPhase.Performed, control);
        }

        private void Fire(InputActionPhase newPhase, InputControl control)
        {
            if (newPhase == InputActionPhase.Performed)
                _performedUpdate = InputSystem.UpdateCount;

            Action<CallbackContext> handler = newPhase == InputActionPhase.Started ? started
                : newPhase == InputActionPhase.Performed ? performed
                : canceled;

            handler?.Invoke(new CallbackContext(newPhase, control));
        }

        /// <summary>
        /// The context carries only the phase and the control; the package's context also offers
        /// ReadValue and a performed flag, which this one lacks.
        /// </summary>
        public readonly struct CallbackContext
        {
            internal CallbackContext(InputActionPhase phase, InputControl control)
            {
                this.phase = phase;
                this.control = control;
            }

            public InputActionPhase phase { get; }
            public InputControl control { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool canceled => phase == InputActionPhase.Canceled;
        }
    }

    public static class InputActionSetupExtensions
    {
        public static void AddBinding(this InputAction action, string path) => action.AddPart(InputSystem.FindControl(path), 1, 0);

        /// <summary>Only "2DVector" composites are known here.</summary>
        public static CompositeSyntax AddCompositeBinding(this InputAction action, string composite)
        {
            if (!composite.Equals("2DVector", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException($"Unknown composite '{composite}'", nameof(composite));

            return new CompositeSyntax(action);
        }

        public readonly struct CompositeSyntax
        {
            private readonly InputAction _action;

            internal CompositeSyntax(InputAction action)
            {
                _action = action;
            }

            /// <summary>Parts: Up, Down, Left, Right.</summary>
            public CompositeSyntax With(string name, string binding)
            {
                (float x, float y) = name.ToLowerInvariant() switch
                {
                    "up" => (0f, 1f),
                    "down" => (0f, -1f),
                    "left" => (-1f, 0f),
                    "right" => (1f, 0f),
                    _ => throw new ArgumentException($"Unknown 2DVector part '{name}'", nameof(name))
                };

                _action.AddPart(InputSystem.FindControl(binding), x, y);
                return this;
            }
        }
    }
}
