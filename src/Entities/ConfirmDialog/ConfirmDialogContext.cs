/*
 * Holds the two callbacks a confirm dialog runs, one for its confirm button and one for its cancel
 * button.
 */
using System;

namespace Entities.ConfirmDialog
{
    public class ConfirmDialogContext
    {
        public Action OnConfirmButtonClicked;
        public Action OnCancelButtonClicked;

        public ConfirmDialogContext(Action onConfirmButtonClicked, Action onCancelButtonClicked)
        {
            OnConfirmButtonClicked = onConfirmButtonClicked;
            OnCancelButtonClicked  = onCancelButtonClicked;
        }
    }
}
