/*
 * Interactable contract. Its default CompareTo orders by Priority ascending and sorts a null other
 * before this instance.
 */
using System;
using UnityEngine;

namespace Entities.Player.Interaction
{
    public interface IInteractable : IComparable<IInteractable>
    {
        int Priority { get; }
        bool Interact(GameObject interactor, InteractionType interactionType);

        int IComparable<IInteractable>.CompareTo(IInteractable other)
        {
            if (other == null)
                return 1;

            return Priority.CompareTo(other.Priority);
        }
    }
}
