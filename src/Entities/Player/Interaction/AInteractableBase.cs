/*
 * Base for scene interactables. It supplies a serialized interaction priority and leaves Interact
 * to subclasses.
 */
using UnityEngine;

namespace Entities.Player.Interaction
{
    public abstract class AInteractableBase : MonoBehaviour, IInteractable
    {
        [SerializeField] private int _InteractionPriority;

        public int Priority => _InteractionPriority;

        public abstract bool Interact(GameObject interactor, InteractionType interactionType);
    }
}
