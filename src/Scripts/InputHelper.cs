/*
 * Reports which top-row number key from 1 to 9 went down this frame, using the legacy Input
 * manager.
 */
using UnityEngine;

namespace Scripts
{
    public static class InputHelper
    {
        private static KeyCode[] NumberKeyCodes = new KeyCode[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9 };
        
        public static bool GetNumberKeyDown(out int numericKey)
        {
            for(int i = 0; i < NumberKeyCodes.Length; i++)
            {
                if (!Input.GetKeyDown(NumberKeyCodes[i])) continue;
                
                // The result is zero-based: key 1 gives 0 and key 9 gives 8. If several keys go
                // down in the same frame, the lowest one wins.
                numericKey = i;
                return true;
            }

            numericKey = -1;
            return false;
        }
    }
}
