using System;
using System.Collections;

namespace Fragment.Core.GameModes
{
    /// <summary>
    /// What a GameMode does when it is entered and left; each step runs as a coroutine.
    /// </summary>
    [Serializable]
    public abstract class AGameModeHandler
    {
        public abstract IEnumerator StartGameMode();
        /// <summary>
        /// Entered from a scene that was not loaded through the game modes, which stays loaded.
        /// </summary>
        public abstract IEnumerator StartGameModeAsOverride();
        public abstract IEnumerator ExitGameMode();
    }
}
