/*
 * Recycling station that accepts trash items whose result material matches its target. It
 * processes an item for _RecycleTime, then offers one item of that material for _BurnAfterTime
 * before resetting. Items arrive either handed in through the Alternative interaction or thrown
 * in. A coroutine moves the state from Pending to Recycling to Done and back to Pending. The state
 * and progress values are published through signals that fire on every assignment.
 */
using DG.Tweening;
using Entities.ItemSystem;
using Entities.Player.Interaction;
using Fragment.Core;
using Fragment.Core.Signals;
using UnityEngine;

namespace Entities.Recyclation
{
    public class Recycler : AInteractableBase, IThrowInteractable
    {
        public Signal<float> RecycleProgressChanged { get; } = new();
        public Signal<float> BurnProgressChanged { get; } = new();
        public Signal<RecyclerState> RecyclerStateChanged { get; } = new();

        [SerializeField] private MaterialDefinition _TargetMaterial;

        [SerializeField] private float _RecycleTime;
        [SerializeField] private float _BurnAfterTime;

        [SerializeField] private Transform _SpawnSource;

        private Coroutine _recyclerCoroutine;

        private float _recycleProgress;
        public float RecycleProgress
        {
            get => _recycleProgress;
            private set 
            {
                _recycleProgress = value;
                RecycleProgressChanged.Dispatch(value);
            }
        }

        private float _burnProgress;
        public float BurnProgress
        {
            get => _burnProgress;
            private set
            {
                _burnProgress = value;
                BurnProgressChanged.Dispatch(value);
            }
        }

        private RecyclerState _currentState;
        private RecyclerState CurrentState
        {
            get => _currentState;
            set 
            {
                _currentState = value;
                RecyclerStateChanged.Dispatch(value);
            }
        }

        public bool TryRecycleItem(PhysicalItem item)
        {
            // Only an idle recycler accepts new items, and the item must carry a TrashDefinition
            // whose material equals _TargetMaterial.
            if (CurrentState is not RecyclerState.Pending)
                return false;

            if (item.ItemDefinition is not TrashDefinition trashDefinition)
                return false;

            if (trashDefinition.ResultMaterial != _TargetMaterial)
                return false;

            // The accepted item is despawned at once, and only its definition is passed into the
            // coroutine.
            item.Despawn();
            _recyclerCoroutine = StartCoroutine(RecycleItem(trashDefinition));
            return true;
        }

        public override bool Interact(GameObject interactor, InteractionType interactionType)
        {
            if (interactionType != InteractionType.Alternative)
                return false;

            // Interaction is refused while recycling, and any other state value also returns
            // false.
            return CurrentState switch {
                RecyclerState.Pending => OnInteractPending(interactor),
                RecyclerState.Recycling => false,
                RecyclerState.Done => OnInteractDone(interactor),
                _ => false
            };
        }

        private bool OnInteractPending(GameObject interactor)
        {
            // In Pending, the interactor needs a PlayerPickupController that is holding an item,
            // and that held item is the one recycled.
            if (interactor.TryGetComponent<PlayerPickupController>(out PlayerPickupController pickupController))
            {
                if (pickupController.CurrentlyHeldItem == null)
                    return false;

                return TryRecycleItem(pickupController.CurrentlyHeldItem);
            }

            return false;
        }

        private bool OnInteractDone(GameObject interactor)
        {
            if (interactor.TryGetComponent<PlayerPickupController>(out PlayerPickupController pickupController))
            {
                // Stopping first cancels the burn timer and returns to Pending. The finished
                // material is then spawned at _SpawnSource and placed in the player's hands.
                StopRecycler();

                PhysicalItem item = Kernel.Service<ItemManager>().SpawnItem(_TargetMaterial);
                item.transform.position = _SpawnSource.position;
                pickupController.PickupItem(item);
            }

            return true;
        }

        private void StopRecycler()
        {
            if (_recyclerCoroutine != null)
            {
                StopCoroutine(_recyclerCoroutine);
                _recyclerCoroutine = null;
            }

            CurrentState = RecyclerState.Pending;
        }

        public void ThrowInteraction(PhysicalItem item)
        {
            // Thrown items go through the same checks, and a rejected throw has no effect.
            TryRecycleItem(item);
        }

        private System.Collections.IEnumerator RecycleItem(TrashDefinition trashDefinition)
        {
            RecycleProgress = 0.0f;
            BurnProgress = 0.0f;

            CurrentState = RecyclerState.Recycling;

            // WaitForSecondsCallback passes a value t to the callback. Storing it in
            // RecycleProgress also dispatches it to listeners.
            yield return new Fragment.Extensions.CustomYieldInstructions.WaitForSecondsCallback(
                _RecycleTime, (t) => { RecycleProgress = t; });

            CurrentState = RecyclerState.Done;

            // Done lasts _BurnAfterTime. If nobody collects the material by then, StopRecycler
            // resets to Pending without spawning anything.
            yield return new Fragment.Extensions.CustomYieldInstructions.WaitForSecondsCallback(
                _BurnAfterTime, (t) => { BurnProgress = t; });

            StopRecycler();
        }
    }
}
