/*
 * Base for components that attempt an interaction and return whether it was taken.
 */
using UnityEngine;

namespace Entities.Player.Interaction
{
    public abstract class AInteractionController : MonoBehaviour
    {
        public abstract bool Interact(InteractionType interactionType);
    }
}
