/*
 * Lets the player pick up, hold, drop and throw PhysicalItem objects found by the shared detection
 * box. While nothing is held, Update rebuilds a nearest-first list of items in range. Interact
 * picks the first item on that list, and PickupItem parents it to the pickup target and eases it
 * into place with a coroutine. DropItem and Throw release it, and signals announce each pickup and
 * drop. The item's WillDespawn signal is hooked, so the controller drops the item when that signal
 * fires.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using Entities.ItemSystem;
using Fragment.Core.Signals;
using UnityEngine;

namespace Entities.Player.Interaction
{
    public class PlayerPickupController : AInteractionController
    {
        public Signal ItemPickedUp { get; } = new();
        public Signal ItemDropped { get; } = new();

        [SerializeField] private PlayerInteractionDetection _InteractionDetection;
        [SerializeField] private PlayerMovementController _PlayerMovementController;
        [SerializeField] private Transform _PickupTarget;
        [SerializeField] private float _PickupDuration;
        [SerializeField] private Ease _PickupEase;
        [SerializeField] private float _ThrowForce;
        [SerializeField] private float _ThrowUpForce;

        private List<PhysicalItem> _itemsInRange;
        private Coroutine _pickupCoroutine;

        public PhysicalItem CurrentlyHeldItem { get; private set; }

        private void Awake()
        {
            _itemsInRange = new List<PhysicalItem>();
        }

        public override bool Interact(InteractionType interactionType)
        {
            // Items are picked up only through the Alternative interaction, and only when nothing
            // is held and at least one item is in range.
            if (interactionType != InteractionType.Alternative)
                return false;

            if (CurrentlyHeldItem != null)
                return false;

            if (_itemsInRange.Count == 0)
                return false;

            PhysicalItem firstDetectedItem = _itemsInRange[0];
            PickupItem(firstDetectedItem);
            return true;
        }

        public void Throw()
        {
            if (CurrentlyHeldItem == null)
                return;

            // The reference is kept here because DropItem clears CurrentlyHeldItem.
            PhysicalItem throwingItem = CurrentlyHeldItem;
            DropItem();
            Vector2 directionInput = _PlayerMovementController.MovementInput;
            // The throw direction is the movement input flattened and normalized, then lifted by
            // _ThrowUpForce before scaling. For example, input (1, 0) with an up force of 0.5 and
            // a throw force of 10 gives (10, 5, 0). With no input, the item goes straight up at
            // _ThrowUpForce * _ThrowForce.
            Vector3 throwDirection = new Vector3(directionInput.x, 0, directionInput.y).normalized;
            throwDirection.y = _ThrowUpForce;
            Vector3 throwVelocity = throwDirection * _ThrowForce;
            throwingItem.ThrowItem(throwVelocity);
        }

        public void PickupItem(PhysicalItem item)
        {
            // Any held item is released first, which clears its listener and coroutine before the
            // new item takes over.
            if (CurrentlyHeldItem != null)
                DropItem();

            item.PickupItem();
            item.WillDespawn.AddListener(DropItem);
            _pickupCoroutine = StartCoroutine(HandlePickupSequence(item));
            CurrentlyHeldItem = item;

            ItemPickedUp.Dispatch();
        }

        public void DropItem()
        {
            if (_pickupCoroutine != null)
            {
                StopCoroutine(_pickupCoroutine);
                _pickupCoroutine = null;
            }

            CurrentlyHeldItem.DropItem();
            CurrentlyHeldItem.WillDespawn.RemoveListener(DropItem);
            CurrentlyHeldItem = null;

            ItemDropped.Dispatch();
        }

        private void Update()
        {
            // Detection pauses while an item is held, so _itemsInRange keeps its last contents
            // until the item is released.
            if (CurrentlyHeldItem == null)
                DetectPhysicalItems();
        }

        private void DetectPhysicalItems()
        {
            _itemsInRange.Clear();

            for (int i = 0; i < _InteractionDetection.ColliderCount; i++)
            {
                if (_InteractionDetection.Colliders[i].TryGetComponent(out PhysicalItem item))
                {
                    _itemsInRange.Add(item);
                }
            }

            _itemsInRange.Sort(ItemComparator);
        }

        private int ItemComparator(PhysicalItem a, PhysicalItem b)
        {
            if (a == null && b != null)
                return 0;

            if (a != null && b == null)
                return 1;

            Vector3 currentPosition = transform.position;
            Vector3 aToCurrentDiff = currentPosition - a.transform.position;
            float aSqrDiff = aToCurrentDiff.sqrMagnitude;

            // Squared distances are compared to avoid square roots. An item 2 units away (4) sorts
            // before one 3 units away (9).
            return aSqrDiff.CompareTo((currentPosition - b.transform.position).sqrMagnitude);
        }

        private IEnumerator HandlePickupSequence(PhysicalItem item)
        {
            // worldPositionStays true keeps the item where it is, so the lerps below start from
            // its current world pose.
            item.transform.SetParent(_PickupTarget, true);

            float startTime = Time.time;
            float elapsed = 0;

            while ((elapsed = (Time.time - startTime) / _PickupDuration) < 1f)
            {
                float easedProgress = Mathf.Clamp01(elapsed);
                float evaluatedValue = EaseManager.Evaluate(
                    _PickupEase, null, easedProgress, 1f,
                    0f, 0f);

                // Each frame lerps from the item's current pose rather than its starting pose, so
                // the steps compound and close on the target as the eased value approaches 1.
                item.transform.position = Vector3.Lerp(item.transform.position, _PickupTarget.position, evaluatedValue);
                item.transform.rotation =
                    Quaternion.Slerp(item.transform.rotation, _PickupTarget.rotation, evaluatedValue);
                yield return null;
            }

            _pickupCoroutine = null;
        }
    }
}
