/*
 * A pooled physics item that displays an item definition and tracks pickup, drop and throw. Pickup
 * makes the Rigidbody kinematic, and drop makes it dynamic again and re-parents the item to the
 * parent held at Awake. A throw sets the velocity and turns on a sphere cast each physics step
 * that calls any IThrowInteractable it hits. Returning to the pool signals WillDespawn first, then
 * deactivates the item, hides the visual and clears the definition and motion.
 */
using Fragment.Core;
using Fragment.Core.Pooling;
using Fragment.Core.Signals;
using Fragment.Extensions;
using Entities.Visual;
using UnityEngine;

namespace Entities.ItemSystem
{    
    [RequireComponent(typeof(Rigidbody))]
    public class PhysicalItem : MonoBehaviour, IPoolable
    {
        [SerializeField] private VisualDisplay _VisualDisplay;
        public AItemDefinition ItemDefinition { get; private set; }
        public Rigidbody Rigidbody { get; private set; }
        public Signal WillDespawn { get; } = new Signal();
        
        [SerializeField] private float _ThrowInteractionRadius;
        [SerializeField] private float _ThrowInteractionDistance;
        [SerializeField] private LayerMask _ThrowInteractionMask;
        
        private Transform _defaultParent;
        private bool _isThrown;

        private void Awake()
        {
            Rigidbody = GetComponent<Rigidbody>();
            // Captured once, so DropItem can restore this parent while keeping the item's world
            // pose.
            _defaultParent = transform.parent;
        }

        public void OnRestored() => gameObject.SetActive(true);

        public void OnReturnedToPool()
        {
            // Dispatched while the item is still active and ItemDefinition is still set, so
            // listeners can read both.
            WillDespawn.Dispatch();
            gameObject.SetActive(false);
            _VisualDisplay.Hide();
            ItemDefinition = null;
            Rigidbody.velocity = Vector3.zero;
            Rigidbody.rotation = Quaternion.identity;
        }

        public void SetItem(AItemDefinition itemDefinition)
        {
            ItemDefinition = itemDefinition;
            _VisualDisplay.Display(itemDefinition);
        }

        public void PickupItem()
        {
            Rigidbody.isKinematic = true;
        }

        public void DropItem()
        {
            Rigidbody.isKinematic = false;
            transform.SetParent(_defaultParent, true);
        }

        public void ThrowItem(Vector3 throwForce)
        {
            Rigidbody.velocity = throwForce;
            _isThrown = true;
        }

        private void FixedUpdate()
        {
            if (_isThrown)
            {
                var rb = Rigidbody;

                // A squared speed below 0.1, which is under about 0.32 units per second, ends the
                // throw check.
                if (rb.velocity.sqrMagnitude < 0.1f)
                {
                    _isThrown = false;
                    return;
                }

                var forward = rb.velocity.WithY(0).normalized;

                // Triggers count as hits, so trigger colliders carrying IThrowInteractable respond
                // too.
                if (Physics.SphereCast(
                        new Ray(rb.position, forward),
                        _ThrowInteractionRadius,
                        out var hit,
                        _ThrowInteractionDistance,
                        _ThrowInteractionMask, QueryTriggerInteraction.Collide)
                    && hit.collider.TryGetComponent(out IThrowInteractable throwInteractable))
                {
                    throwInteractable.ThrowInteraction(this);
                }
            }
        }

        public void Despawn() => Kernel.Service<ItemManager>().DespawnItem(this);
    }
}
