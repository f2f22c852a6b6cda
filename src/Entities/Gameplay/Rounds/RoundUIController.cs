/*
 * Mirrors RoundManager's signals in the UI by showing exactly one of four views per phase:
 * pre-round after a reset, warmup, the running round, and post-round after the end. Listeners are
 * added in OnEnable and removed in OnDisable. The round start and end also flash a marker object
 * for one second through a DOTween sequence. The two countdown texts show the remaining seconds
 * rounded up.
 */
using DG.Tweening;
using Fragment.Core.WindowSystem;
using TMPro;
using UnityEngine;

namespace Entities.Gameplay.Rounds
{
    public class RoundUIController : MonoBehaviour
    {
        [SerializeField] private RoundManager _RoundManager;
        [SerializeField] private GameObject _PreRoundView;
        [SerializeField] private GameObject _RoundWarmupView;
        [SerializeField] private GameObject _RoundView;
        [SerializeField] private GameObject _PostRoundView;

        [Space]
        [SerializeField] private GameObject _OnStart;
        [SerializeField] private GameObject _OnEnd;

        [Space]
        [SerializeField] private TMP_Text _WarmupCountdown;
        [SerializeField] private TMP_Text _RoundCountdown;
        
        /// <summary>
        /// Seconds that the start and end markers stay visible.
        /// </summary>
        private const float SANITY_DURATION = 1f;

        private void OnEnable()
        {
            // Subscribing on enable and unsubscribing on disable keeps a disabled UI from reacting
            // to rounds and stops listeners from piling up on RoundManager across enables.
            _RoundManager.RoundReset.AddListener(OnRoundReset);
            _RoundManager.RoundWarmupStarted.AddListener(OnRoundWarmupStarted);
            _RoundManager.RoundStarted.AddListener(OnRoundStarted);
            _RoundManager.RoundEnded.AddListener(OnRoundEnded);
            _RoundManager.RoundWarmupCountdownChanged.AddListener(OnWarmupCountdownChanged);
            _RoundManager.RoundCountdownChanged.AddListener(OnRoundCountdownChanged);

            // All views start hidden, so nothing shows until the next RoundReset.
            _PreRoundView.SetActive(false);
            _RoundWarmupView.SetActive(false);
            _RoundView.SetActive(false);
            _PostRoundView.SetActive(false);
        }

        private void OnDisable()
        {
            _RoundManager.RoundReset.RemoveListener(OnRoundReset);
            _RoundManager.RoundWarmupStarted.RemoveListener(OnRoundWarmupStarted);
            _RoundManager.RoundStarted.RemoveListener(OnRoundStarted);
            _RoundManager.RoundEnded.RemoveListener(OnRoundEnded);
            _RoundManager.RoundWarmupCountdownChanged.RemoveListener(OnWarmupCountdownChanged);
            _RoundManager.RoundCountdownChanged.RemoveListener(OnRoundCountdownChanged);
        }

        private void OnRoundReset()
        {
            _PreRoundView.SetActive(true);
            _RoundWarmupView.SetActive(false);
            _RoundView.SetActive(false);
            _PostRoundView.SetActive(false);
        }

        private void OnRoundWarmupStarted()
        {
            _PreRoundView.SetActive(false);
            _RoundWarmupView.SetActive(true);
            _RoundView.SetActive(false);
            _PostRoundView.SetActive(false);
        }

        private void OnRoundStarted()
        {
            // The marker hides itself when the one-second interval ends, separately from the view
            // switch below, which happens at once.
            DOTween.Sequence()
                .AppendCallback(() => _OnStart.SetActive(true))
                .AppendInterval(SANITY_DURATION)
                .AppendCallback(() => _OnStart.SetActive(false))
                .Play();
            
            _PreRoundView.SetActive(false);
            _RoundWarmupView.SetActive(false);
            _RoundView.SetActive(true);
            _PostRoundView.SetActive(false);
        }

        private void OnRoundEnded()
        {
            DOTween.Sequence()
                .AppendCallback(() => _OnEnd.SetActive(true))
                .AppendInterval(SANITY_DURATION)
                .AppendCallback(() => _OnEnd.SetActive(false))
                .Play();
            
            _PreRoundView.SetActive(false);
            _RoundWarmupView.SetActive(false);
            _RoundView.SetActive(false);
            _PostRoundView.SetActive(true);
        }

        private void OnWarmupCountdownChanged(float t)
        {
            // Rounding up keeps the display off 0 while time remains: 2.3 shows 3, 0.4 shows 1,
            // and only 0 shows 0.
            _WarmupCountdown.text = Mathf.Ceil(t).ToString("F0");
        }
        
        private void OnRoundCountdownChanged(float t)
        {
            _RoundCountdown.text = Mathf.Ceil(t).ToString("F0");
        }
    }
}
