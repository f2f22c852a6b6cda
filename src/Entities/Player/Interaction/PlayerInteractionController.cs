/*
 * Each frame, collects the interactables found in the detection buffer and sorts them, and
 * Interact forwards to the first one. Sorting uses the default comparer, so the lowest Priority
 * value comes first unless an implementer overrides CompareTo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Entities.Player.Interaction
{
    public class PlayerInteractionController : AInteractionController
    {
        [SerializeField] private PlayerInteractionDetection _InteractionDetection;

        private List<IInteractable> _interactables;

        private void Awake()
        {
            _interactables = new List<IInteractable>();
        }

        public override bool Interact(InteractionType interactionType)
        {
            if (_interactables.Count == 0)
                return false;

            // Only the first sorted interactable is tried, and its result is returned even when it
            // declines.
            return _interactables[0].Interact(gameObject, interactionType);
        }

        private void Update()
        {
            DetectInteractables();
        }

        private void DetectInteractables()
        {
            _interactables.Clear();

            for (int i = 0; i < _InteractionDetection.ColliderCount; i++)
            {
                if (_InteractionDetection.Colliders[i].TryGetComponent(out IInteractable item))
                {
                    _interactables.Add(item);
                }
            }

            _interactables.Sort();
        }
    }
}
