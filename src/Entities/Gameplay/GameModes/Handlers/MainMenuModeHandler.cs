/*
 * Runs the main menu mode. Starting loads the menu scene in Single mode, which replaces the loaded
 * scenes, then opens the menu window and keeps its controller. Exiting closes that window.
 * Starting as an override follows the same path, so the menu replaces the current scenes rather
 * than layering over them.
 */
using System.Collections;
using Fragment.Core;
using Fragment.Core.GameModes;
using Fragment.Core.SceneLoader;
using Fragment.Core.WindowSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Entities.Gameplay.GameModes.Handlers
{
    [System.Serializable]
    public class MainMenuModeHandler : AGameModeHandler
    {
        [SerializeField] private WindowDefinition _MainMenuWindow;
        [SerializeField] private int _MainMenuSceneIndex;

        private AWindowController _mainMenuWindowController;
        
        public override IEnumerator StartGameMode()
        {
            var sceneLoader = Kernel.Service<SceneLoader>();

            yield return sceneLoader.LoadScene(_MainMenuSceneIndex, LoadSceneMode.Single);

            var windowManager = Kernel.Service<WindowManager>();
            _mainMenuWindowController = windowManager.OpenWindow(_MainMenuWindow);
        }

        public override IEnumerator StartGameModeAsOverride()
        {
            yield return StartGameMode();
        }

        public override IEnumerator ExitGameMode()
        {
            // Null until StartGameMode has opened the window, so exiting before then closes
            // nothing.
            if (_mainMenuWindowController != null)
            {
                Kernel.Service<WindowManager>().CloseWindow(_mainMenuWindowController);
            }
            
            yield break;
        }
    }
}
