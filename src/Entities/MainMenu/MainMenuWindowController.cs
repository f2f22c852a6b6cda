/*
 * Main menu window that connects the play and quit buttons while it is open and shows the
 * application version. Play starts the configured game mode. Quit opens a confirm dialog that can
 * end the application.
 */
using Entities.ConfirmDialog;
using Fragment.Core;
using Fragment.Core.GameModes;
using Fragment.Core.WindowSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Entities.MainMenu
{
    public class MainMenuWindowController : AWindowController
    {
        [SerializeField] private Button _PlayButton;
        [SerializeField] private Button _SettingsButton;
        [SerializeField] private Button _QuitButton;
        [SerializeField] private TMP_Text _VersionText;

        [SerializeField] private WindowDefinition _ConfirmDialogWindow;

        [SerializeField] private GameMode _PlayButtonGameMode;

        /// <summary>
        /// Listeners are added here and removed in OnCloseWindow, so reopening the window doesn't
        /// stack duplicate handlers. The settings button gets no handler in this class.
        /// </summary>
        protected override void OnOpenWindow()
        {
            _PlayButton.onClick.AddListener(OnPlayButtonClicked);
            _QuitButton.onClick.AddListener(OnQuitButtonClicked);

            _VersionText.text = Application.version;
        }

        protected override void OnCloseWindow()
        {
            _PlayButton.onClick.RemoveListener(OnPlayButtonClicked);
            _QuitButton.onClick.RemoveListener(OnQuitButtonClicked);
        }

        private void OnPlayButtonClicked()
        {
            Kernel.Service<GameModeManager>().StartGameMode(_PlayButtonGameMode);
        }

        private void OnQuitButtonClicked()
        {
            // The dialog context receives Application.Quit as its first callback and an empty
            // action as its second.
            Kernel.Service<WindowManager>().OpenWindow(_ConfirmDialogWindow,
                new ConfirmDialogContext(
                    Application.Quit,
                    () => { }));
        }
    }
}
