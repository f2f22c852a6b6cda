/*
 * Runs a confirm dialog window whose buttons call back into the ConfirmDialogContext held as the
 * window's current context, then close the window. Listeners are added when the window opens and
 * removed when it closes, so each opening registers them once.
 */
using Fragment.Core.WindowSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Entities.ConfirmDialog
{
    public class ConfirmDialogController : AWindowController
    {
        [SerializeField] private Button _ConfirmButton;
        [SerializeField] private Button _CancelButton;

        protected override void OnOpenWindow()
        {
            _ConfirmButton.onClick.AddListener(OnConfirmButtonClicked);
            _CancelButton.onClick.AddListener(OnCancelButtonClicked);
        }

        protected override void OnCloseWindow()
        {
            _ConfirmButton.onClick.RemoveListener(OnConfirmButtonClicked);
            _CancelButton.onClick.RemoveListener(OnCancelButtonClicked);
        }

        private void OnConfirmButtonClicked()
        {
            // With no ConfirmDialogContext as the context, a click does nothing and the window
            // stays open.
            if (CurrentContext is ConfirmDialogContext context)
            {
                context.OnConfirmButtonClicked();
                CloseWindow();
            }
        }

        private void OnCancelButtonClicked()
        {
            if (CurrentContext is ConfirmDialogContext context)
            {
                context.OnCancelButtonClicked();
                CloseWindow();
            }
        }
    }
}
