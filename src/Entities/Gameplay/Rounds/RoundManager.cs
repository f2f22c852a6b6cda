/*
 * Drives one round as a chain of coroutines, each stored in _roundCoroutine so StopRound can halt
 * the current one. ResetRound clears the collected products, moves the player to the reset point,
 * signals RoundReset, despawns items and waits for the Pickup input. Warmup and round timers then
 * run with countdown signals, and EndRound disables the player. After a one-second pause the
 * post-round window opens with the collected products. Listeners such as RoundUIController follow
 * the round only through the signals.
 */
using System.Collections;
using System.Collections.Generic;
using Entities.Input;
using Entities.ItemSystem;
using Entities.Player;
using Fragment.Core;
using Fragment.Core.Services;
using Fragment.Core.Signals;
using Fragment.Core.WindowSystem;
using Fragment.Extensions.CustomYieldInstructions;
using UnityEngine;

namespace Entities.Gameplay.Rounds
{
    public class RoundManager : AService<RoundManager>
    {
        [SerializeField] private PlayerController _PlayerController;
        [SerializeField] private Transform _PlayerReset;
        [SerializeField] private float _RoundWarmupDuration;
        [SerializeField] private float _RoundDuration;
        [SerializeField] private WindowDefinition _PostRoundWindow;

        /// <summary>
        /// The first ResetRound creates this list, so CollectProduct needs a ResetRound call before
        /// it. The same list instance is handed to the post-round window.
        /// </summary>
        private List<ProductDefinition> _collectedProducts;
        private Coroutine _roundCoroutine;
        
        private const float SANITY_DELAY_DURATION = 1f;
        
        public Signal RoundReset { get; } = new Signal();
        public Signal RoundWarmupStarted { get; } = new Signal();
        public Signal<float> RoundWarmupCountdownChanged { get; } = new Signal<float>();
        public Signal RoundStarted { get; } = new Signal();
        public Signal<float> RoundCountdownChanged { get; } = new Signal<float>();
        public Signal RoundEnded { get; } = new Signal();

        public bool RoundInProgress { get; private set; }

        public void ResetRound()
        {
            _collectedProducts ??= new List<ProductDefinition>();
            
            _collectedProducts.Clear();
            ResetPlayerTransform();
            
            RoundReset.Dispatch();

            Kernel.Service<ItemManager>().DespawnAllItems();
            
            _roundCoroutine = StartCoroutine(PreRoundFlow());
        }

        public void StopRound()
        {
            // Outside warmup and the timed round this does nothing; inside them, the running
            // RoundFlow is halted and EndRound runs at once.
            if (!RoundInProgress)
                return;

            StopCoroutine(_roundCoroutine);
            EndRound();
        }

        public void CollectProduct(ProductDefinition productDefinition)
        {
            _collectedProducts.Add(productDefinition);
        }

        private IEnumerator PreRoundFlow()
        {
            var inputManager = Kernel.Service<InputManager>();
            
            yield return new WaitForInput(inputManager.Controls.Player.Pickup);

            // Replacing the stored coroutine lets StopRound halt RoundFlow rather than this
            // finished one.
            _roundCoroutine = StartCoroutine(RoundFlow());
        }

        private IEnumerator RoundFlow()
        {
            RoundInProgress = true;

            RoundWarmupStarted.Dispatch();
            RoundWarmupCountdownChanged.Dispatch(_RoundWarmupDuration);
            
            yield return new WaitForSecondsCallback(_RoundWarmupDuration, t =>
            {
                // Remaining time is (1 - t) times the duration, so with a 3-second warmup a t of
                // 0.5 dispatches 1.5.
                RoundWarmupCountdownChanged.Dispatch((1f - t) * _RoundWarmupDuration);
            });
            
            RoundStarted.Dispatch();
            _PlayerController.Activate();
            
            yield return new WaitForSecondsCallback(_RoundDuration, t =>
            {
                RoundCountdownChanged.Dispatch((1f - t) * _RoundDuration);
            });
            
            EndRound();
        }

        private void EndRound()
        {
            RoundInProgress = false;
            
            RoundEnded.Dispatch();
            
            _PlayerController.Disable();
            
            _roundCoroutine = StartCoroutine(PostRoundFlow());
        }

        private IEnumerator PostRoundFlow()
        {
            yield return new WaitForSeconds(SANITY_DELAY_DURATION);
            
            var windowContext = new PostRoundWindowContext(_collectedProducts);
            Kernel.Service<WindowManager>().OpenWindow(_PostRoundWindow, windowContext);
        }

        private void ResetPlayerTransform()
        {
            // Copies the reset point's world position and rotation onto the player's transform.
            var transform = _PlayerController.transform;
            
            transform.position = _PlayerReset.position;
            transform.rotation = _PlayerReset.rotation;
        }
    }
}
