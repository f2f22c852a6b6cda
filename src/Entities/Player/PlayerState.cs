/*
 * Base for player states. The default enter and exit methods dispatch StateEntered and
 * StateExited, so overrides must call base to keep those signals.
 */
using Fragment.Core.Signals;
using UnityEngine;

namespace Entities.Player
{
    [System.Serializable]
    public abstract class PlayerState
    {
        public Signal StateEntered { get; } = new();
        public Signal StateExited { get; } = new();

        public virtual void OnStateEnter()
        {
            StateEntered.Dispatch();
        }

        public virtual void OnStateUpdate()
        {
        }

        public virtual void OnStateExit()
        {
            StateExited.Dispatch();
        }
    }
}
