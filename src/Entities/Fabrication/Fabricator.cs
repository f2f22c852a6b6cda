/*
 * Combines up to three material items into a product and spawns that product after a timed run.
 * Players add materials by throwing them in or by an Alternative interaction while holding one. An
 * Alternative interaction with an empty hand takes the last one back, and a Default interaction
 * starts fabrication once the list matches a recipe. Adding, removing and the round-end reset go
 * through OnIngredientsChanged, which sets the state to Ready or Pending and broadcasts the list.
 * Progress and state changes go out through their own signals, and the end of a round stops any
 * run and empties the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Entities.Gameplay.Rounds;
using Entities.ItemSystem;
using Entities.Player.Interaction;
using Fragment.Core;
using Fragment.Core.Signals;
using Fragment.Extensions.CustomYieldInstructions;
using Fragment.Extensions.OdinExtensions;
using UnityEngine;

namespace Entities.Fabrication
{
    public class Fabricator : AInteractableBase, IThrowInteractable
    {
        public Signal<float> FabricationProgressChanged { get; } = new();
        public Signal<FabricatorState> FabricatorStateChanged { get; } = new();

        /// <summary>
        /// Sends the ingredient list, whether it matches a recipe, and whether it holds
        /// MAX_INGREDIENTS items.
        /// </summary>
        public Signal<IReadOnlyCollection<MaterialDefinition>, bool, bool> IngredientsChanged { get; } = new();

        [SerializeField] private ProductsProvider _ProductsProvider;
        [SerializeField] private Transform _SpawnSource;


        private        List<MaterialDefinition> _ingredients;
        private        float                    _fabricationProgress;
        private        FabricatorState          _currentState;
        private        Coroutine                _fabricationCoroutine;
        private const  int                      MAX_INGREDIENTS = 3;

        /// <summary>
        /// Each assignment dispatches FabricationProgressChanged, even when the value is unchanged.
        /// </summary>
        public float FabricationProgress
        {
            get => _fabricationProgress;
            set
            {
                _fabricationProgress = value;
                FabricationProgressChanged.Dispatch(value);
            }
        }

        /// <summary>
        /// Each assignment dispatches FabricatorStateChanged, including repeats of the same state,
        /// so listeners may receive duplicates.
        /// </summary>
        public FabricatorState CurrentState
        {
            get => _currentState;
            set
            {
                _currentState = value; FabricatorStateChanged.Dispatch(value);
            }
        }

        private void Awake()
        {
            _ingredients = new List<MaterialDefinition>();

            // Subscribes for the object's whole lifetime, and OnDestroy removes the listener.
            Kernel.WhenService<RoundManager>().Then(manager => { manager.RoundEnded.AddListener(OnRoundEnded); });
        }

        private void OnDestroy()
        {
            Kernel.WhenService<RoundManager>().Then(manager => { manager.RoundEnded.RemoveListener(OnRoundEnded); });
        }

        /// <summary>
        /// StopFabrication runs first so a running coroutine cannot spawn its product after the
        /// reset. OnIngredientsChanged then sets the state, which is Pending unless some product's
        /// recipe is empty or all null.
        /// </summary>
        private void OnRoundEnded()
        {
            StopFabrication();
            _ingredients.Clear();
            OnIngredientsChanged();
        }

        public override bool Interact(GameObject interactor, InteractionType interactionType)
        {
            if (interactionType == InteractionType.Default)
            {
                if (CurrentState == FabricatorState.Ready)
                {
                    TryStartFabrication();

                    return true;
                }
            }

            if (interactionType == InteractionType.Alternative)
            {
                // Both Pending and Ready allow removing the last ingredient, but adding is limited
                // to Pending.
                if (CurrentState is FabricatorState.Pending or FabricatorState.Ready)
                {
                    return OnInteractPending(interactor);
                }
            }

            return false;
        }

        private bool OnInteractPending(GameObject interactor)
        {
            if (!interactor.TryGetComponent(out PlayerPickupController pickupController))
            {
                return false;
            }

            PhysicalItem itemInHand = pickupController.CurrentlyHeldItem;

            if (itemInHand == null)
            {
                return TryRemoveIngredient(pickupController);
            }

            // Holding an item while Ready returns false and leaves the item alone.
            return CurrentState != FabricatorState.Ready && TryAddIngredient(itemInHand);
        }

        private bool TryRemoveIngredient(PlayerPickupController pickupController)
        {
            if (_ingredients.Count <= 0)
            {
                return false;
            }

            RemoveIngredient(pickupController);

            return true;
        }

        private void RemoveIngredient(PlayerPickupController pickupController)
        {
            // Ingredients come back last in, first out. A new item of that material is spawned
            // first, and the entry is removed only after the spawn succeeds, so a failed spawn
            // leaves the list unchanged.
            MaterialDefinition materialDefinition = _ingredients[^1];

            if (!Kernel.Service<ItemManager>().TrySpawnItem(materialDefinition, out PhysicalItem item))
            {
                return;
            }

            item.transform.position = _SpawnSource.position;
            pickupController.PickupItem(item);

            _ingredients.RemoveAt(_ingredients.Count - 1);

            OnIngredientsChanged();
        }

        private bool TryAddIngredient(PhysicalItem item)
        {
            if (CurrentState != FabricatorState.Pending)
            {
                return false;
            }

            // Caps the list at MAX_INGREDIENTS (3), so a fourth item is refused and is not
            // despawned.
            if (_ingredients.Count >= MAX_INGREDIENTS)
            {
                return false;
            }

            if (item.ItemDefinition is not MaterialDefinition materialDefinition)
            {
                return false;
            }

            // The item itself is despawned and only its definition is kept.
            item.Despawn();
            AddIngredient(materialDefinition);

            return true;
        }

        private void AddIngredient(MaterialDefinition materialDefinition)
        {
            _ingredients.Add(materialDefinition);

            OnIngredientsChanged();
        }

        private void OnIngredientsChanged()
        {
            bool isReady = TryGetResultingProduct(out _);

            IngredientsChanged.Dispatch(_ingredients, isReady, _ingredients.Count >= MAX_INGREDIENTS);

            CurrentState = isReady ? FabricatorState.Ready : FabricatorState.Pending;
        }

        private bool TryGetResultingProduct(out ProductDefinition productDefinition)
        {
            // Matching ignores order. Both sides are sorted with MaterialDefinition's default
            // comparer, and null recipe slots are dropped. For example, ingredients [B, A] match a
            // recipe [A, null, B] because both become [A, B]. The first matching product in
            // provider order wins.
            foreach (ProductDefinition definition in _ProductsProvider.Products)
            {
                IEnumerable<MaterialDefinition> definitionRecipe =
                    definition.Recipe.OrderBy(i => i).Where(i => i != null);

                IOrderedEnumerable<MaterialDefinition> currentIngredients = _ingredients.OrderBy(i => i);

                if (definitionRecipe.SequenceEqual(currentIngredients))
                {
                    productDefinition = definition;
                    return true;
                }
            }

            productDefinition = null;
            return false;
        }

        private void TryStartFabrication()
        {
            if (CurrentState != FabricatorState.Ready)
            {
                return;
            }

            if (TryGetResultingProduct(out ProductDefinition productDefinition))
            {
                // The handle is kept so StopFabrication can cancel the run.
                _fabricationCoroutine = StartCoroutine(FabricateItem(productDefinition));
            }
        }

        private void StopFabrication()
        {
            if (_fabricationCoroutine != null)
            {
                StopCoroutine(_fabricationCoroutine);
                _fabricationCoroutine = null;
            }

            CurrentState = FabricatorState.Pending;
        }

        /// <summary>
        /// Thrown items follow the same rules as held ones, and a refused item is ignored because
        /// this method returns nothing.
        /// </summary>
        public void ThrowInteraction(PhysicalItem item)
        {
            TryAddIngredient(item);
        }

        private IEnumerator FabricateItem(ProductDefinition productDefinition)
        {
            FabricationProgress = 0;
            CurrentState        = FabricatorState.Fabricating;

            // The list is cleared here without OnIngredientsChanged, so no IngredientsChanged is
            // sent and the state stays Fabricating for the whole wait.
            _ingredients.Clear();

            // Each value reported by the wait goes into FabricationProgress, which forwards it to
            // listeners.
            yield return new WaitForSecondsCallback(productDefinition.FabricationTime,
                                                    t => { FabricationProgress = t; });

            PhysicalItem instance = Kernel.Service<ItemManager>().SpawnItem(productDefinition);
            instance.transform.position = _SpawnSource.position;

            // Once the product is spawned, StopFabrication sets the state back to Pending.
            StopFabrication();
        }
    }
}
