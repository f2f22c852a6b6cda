/*
 * Progress display for one Recycler. It fades a canvas group in while the recycler works and out
 * when it is idle, and fills a progress bar in a recycling or burning color. Progress listeners
 * are attached only while the display is shown, so progress updates are not drawn while it is
 * hidden.
 */
using System;
using DG.Tweening;
using Entities.UI.Components;
using Entities.Visual;
using Scripts;
using UnityEngine;

namespace Entities.Recyclation
{
    public class RecyclerDisplay : MonoBehaviour
    {
        [SerializeField] private Recycler _LinkedRecycler;
        [SerializeField] private CanvasGroup _CanvasGroup;
        [SerializeField] private ProgressBarController _ProgressBar;
        [SerializeField] private Color _RecyclingColor;
        [SerializeField] private Color _BurningColor;

        private void OnEnable()
        {
            // Hide also removes the progress listeners, so the display starts hidden and
            // unsubscribed before it begins following state changes.
            Hide();

            _LinkedRecycler.RecyclerStateChanged.AddListener(OnRecyclerStateChanged);
        }

        private void OnDisable()
        {
            // All three listeners are removed here because Show may have left the progress
            // handlers attached.
            _LinkedRecycler.RecyclerStateChanged.RemoveListener(OnRecyclerStateChanged);
            _LinkedRecycler.RecycleProgressChanged.RemoveListener(OnRecycleProgressChanged);
            _LinkedRecycler.BurnProgressChanged.RemoveListener(OnBurnProgressChanged);
        }

        private void OnRecyclerStateChanged(RecyclerState newState)
        {
            switch (newState)
            {
                case RecyclerState.Pending:
                    Hide();
                    break;
                case RecyclerState.Recycling:
                    Show();
                    break;
                // Done keeps the display and its listeners, so the burn countdown appears in
                // _BurningColor on the same bar.
                case RecyclerState.Done:
                    break;
                default:
                    // Any value outside the three states throws.
                    throw new ArgumentOutOfRangeException(nameof(newState), newState, null);
            }
        }

        private void Show()
        {
            // The fade uses DefaultTweening.UI_TWEEN_DURATION with OutCubic easing. The tween
            // isn't awaited, so the listeners attach immediately.
            _CanvasGroup.DOFade(1, DefaultTweening.UI_TWEEN_DURATION)
                .SetEase(Ease.OutCubic);

            _LinkedRecycler.RecycleProgressChanged.AddListener(OnRecycleProgressChanged);
            _LinkedRecycler.BurnProgressChanged.AddListener(OnBurnProgressChanged);
        }

        private void OnRecycleProgressChanged(float t)
        {
            _ProgressBar.SetColor(_RecyclingColor);
            _ProgressBar.SetFillAmount(t);
        }

        private void OnBurnProgressChanged(float t)
        {
            _ProgressBar.SetColor(_BurningColor);
            _ProgressBar.SetFillAmount(t);
        }

        private void Hide()
        {
            _CanvasGroup.DOFade(0, DefaultTweening.UI_TWEEN_DURATION)
                .SetEase(Ease.OutCubic);

            _LinkedRecycler.RecycleProgressChanged.RemoveListener(OnRecycleProgressChanged);
            _LinkedRecycler.BurnProgressChanged.RemoveListener(OnBurnProgressChanged);
        }
    }

}
