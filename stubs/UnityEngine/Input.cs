// Stand-in for the engine's legacy Input class (engine not available here): reads the stand-in
// UnityEngine.InputSystem.Keyboard, so keys pressed by the host show here too.
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum KeyCode
    {
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57
    }

    public static class Input
    {
        /// <summary>True in the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) =>
            TryGetControl(key, out InputControl control) && control.WasPressedThisFrame;

        private static bool TryGetControl(KeyCode key, out InputControl control)
        {
            string keyName = key.ToString();

            return Keyboard.current.TryGetControl(keyName.StartsWith("Alpha") ? keyName.Substring(5) : keyName,
                out control);
        }
    }
}
