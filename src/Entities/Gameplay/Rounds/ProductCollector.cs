/*
 * Accepts product items, either from the player's hands on an Alternative interaction or from a
 * throw, then despawns each one and reports its definition to the RoundManager service. Both paths
 * go through TryCollectItem.
 */
using Entities.ItemSystem;
using Entities.Player.Interaction;
using Fragment.Core;
using UnityEngine;

namespace Entities.Gameplay.Rounds
{
    /// <summary>
    /// Takes products held by the player or thrown into it and counts them for the round; refuses
    /// anything else.
    /// </summary>
    public class ProductCollector : AInteractableBase, IThrowInteractable
    {
        public override bool Interact(GameObject interactor, InteractionType interactionType)
        {
            if (interactionType != InteractionType.Alternative)
                return false;

            if (interactor.TryGetComponent<PlayerPickupController>(out PlayerPickupController pickupController)
                && pickupController.CurrentlyHeldItem != null)
            {
                return TryCollectItem(pickupController.CurrentlyHeldItem);
            }

            return false;
        }

        public void ThrowInteraction(PhysicalItem item)
        {
            TryCollectItem(item);
        }

        private bool TryCollectItem(PhysicalItem item)
        {
            // Trash, materials or a null definition fail this test and leave the item alone; on a
            // throw, the false result is dropped.
            if (item.ItemDefinition is not ProductDefinition productDefinition)
                return false;

            item.Despawn();
            Kernel.Service<RoundManager>().CollectProduct(productDefinition);
            return true;
        }
    }
}
