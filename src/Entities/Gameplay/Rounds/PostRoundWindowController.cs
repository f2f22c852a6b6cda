/*
 * Shows the end-of-round score and offers a retry or a return to the menu. On open it sums
 * ProductValue over the context's products and tweens the shown score up from 0 to that total,
 * then fades in the buttons and makes them clickable. Button listeners are added on open and
 * removed on close. Retry restarts the round through RoundManager, and menu starts the configured
 * mode through GameModeManager.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Entities.ItemSystem;
using Fragment.Core;
using Fragment.Core.GameModes;
using Fragment.Core.WindowSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Entities.Gameplay.Rounds
{
    public class PostRoundWindowController : AWindowController
    {
        [SerializeField] private TMP_Text _ScoreText;
        [SerializeField] private float _ScoreTweenDuration;
        [SerializeField] private Ease _ScoreTweenEase;
        [SerializeField] private float _ButtonsTweenDuration;
        [SerializeField] private CanvasGroup _ButtonsCanvasGroup; 
        [SerializeField] private Button _RetryButton;
        [SerializeField] private GameMode _MenuMode;
        [SerializeField] private Button _MenuButton;

        /// <summary>
        /// Holds the last value written by SetScoreText; the tween reads it as its current value.
        /// </summary>
        private int _displayedScore;

        private const float SANITY_DELAY_DURATION = 1f;

        protected override void OnOpenWindow()
        {
            // Any other context, or none, leaves the window with no score animation and no button
            // listeners.
            if (CurrentContext is PostRoundWindowContext context)
            {
                // For example, two products whose recipes sum to 10 and 4 give a final score of
                // 14.
                var finalScore = context.CollectedProducts.Sum(i => i.ProductValue);
                
                SetScoreText(0);

                _ButtonsCanvasGroup.interactable = false;
                
                // Join places the score count at the same start as the one-second interval, and
                // the button fade is appended after both end. From(0, true) sets alpha to 0 at
                // once so the buttons stay hidden until then, and OnStart makes them clickable as
                // the fade begins.
                DOTween.Sequence()
                    .AppendInterval(SANITY_DELAY_DURATION)
                    .Join(DOTween.To(() => _displayedScore, SetScoreText, finalScore, _ScoreTweenDuration)
                        .SetEase(_ScoreTweenEase))
                    .Append(_ButtonsCanvasGroup
                        .DOFade(1f, _ButtonsTweenDuration)
                        .From(0, true)
                        .SetEase(Ease.OutCubic)
                        .OnStart(() => _ButtonsCanvasGroup.interactable = true))
                    .Play();

                _MenuButton.onClick.AddListener(GoToMenu);
                _RetryButton.onClick.AddListener(Retry);
            }
        }
        
        protected override void OnCloseWindow()
        {
            _MenuButton.onClick.RemoveListener(GoToMenu);
            _RetryButton.onClick.RemoveListener(Retry);
        }

        private void SetScoreText(int amount)
        {
            _ScoreText.text = amount.ToString();
            _displayedScore = amount;
        }

        public void Retry()
        {
            CloseWindow();
            Kernel.Service<RoundManager>().ResetRound();
        }

        public void GoToMenu()
        {
            CloseWindow();
            Kernel.Service<GameModeManager>().StartGameMode(_MenuMode);
        }
    }
    
    public class PostRoundWindowContext
    {
        public IEnumerable<ProductDefinition> CollectedProducts { get; }

        public PostRoundWindowContext(IEnumerable<ProductDefinition> collectedProducts)
        {
            CollectedProducts = collectedProducts;
        }
    }
}
