using System.Collections;
using Fragment.Core.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Fragment.Core.GameModes
{
    public class GameModeManager : AService<GameModeManager>
    {
        [SerializeField] private GameMode _StartupGameMode;

        private GameMode _currentGameMode;

        /// <summary>
        /// Starts the startup mode; as an override when the game was started from a scene other than
        /// build index 0, which then stays loaded.
        /// </summary>
        private void Start()
        {
            bool asOverride = SceneManager.GetActiveScene().buildIndex != 0;
            StartCoroutine(SwitchGameMode(_StartupGameMode, asOverride));
        }

        /// <summary>
        /// Exits the current mode, then starts the given one.
        /// </summary>
        public void StartGameMode(GameMode gameMode)
        {
            StartCoroutine(SwitchGameMode(gameMode, false));
        }

        private IEnumerator SwitchGameMode(GameMode gameMode, bool asOverride)
        {
            GameMode previousGameMode = _currentGameMode;
            _currentGameMode = gameMode;

            if (previousGameMode != null)
            {
                yield return previousGameMode.Handler.ExitGameMode();
            }

            AGameModeHandler handler = gameMode.Handler;
            yield return asOverride ? handler.StartGameModeAsOverride() : handler.StartGameMode();
        }
    }
}
