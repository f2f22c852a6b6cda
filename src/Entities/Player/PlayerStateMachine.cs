/*
 * Holds the current player state and switches between states. The old state's exit runs before the
 * new state enters, and a null state means no state is active.
 */
using Entities.Player.States;
using UnityEngine;

namespace Entities.Player
{
    [System.Serializable]
    public class PlayerStateMachine
    {
        [SerializeField] private PlayerDefaultState _DefaultState;
        public PlayerDefaultState DefaultState => _DefaultState;

        public PlayerState CurrentPlayerState { get; private set; }

        public void SetState(PlayerState state)
        {
            // Setting the current state again does nothing, so exit and enter never run back to
            // back for the same state.
            if (state == CurrentPlayerState)
                return;

            if (CurrentPlayerState != null)
                CurrentPlayerState.OnStateExit();

            CurrentPlayerState = state;

            if (CurrentPlayerState != null)
                CurrentPlayerState.OnStateEnter();
        }

        public void Update()
        {
            if (CurrentPlayerState != null)
                CurrentPlayerState.OnStateUpdate();
        }
    }
}
