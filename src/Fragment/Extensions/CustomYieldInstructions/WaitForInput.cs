/*
 * Coroutine yield instruction that suspends until the given Input System action reports being
 * performed in the current frame. Unity re-checks keepWaiting once per frame.
 */
using UnityEngine.InputSystem;

namespace Fragment.Extensions.CustomYieldInstructions
{
    public class WaitForInput : UnityEngine.CustomYieldInstruction
    {
        public override bool keepWaiting => !_targetInputAction.WasPerformedThisFrame();
        
        private readonly InputAction _targetInputAction;

        public WaitForInput(InputAction inputAction)
        {
            _targetInputAction = inputAction;
        }
    }
}
