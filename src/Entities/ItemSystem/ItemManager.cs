/*
 * Hands out PhysicalItem instances from a pool built on one prefab, and keeps a list of the live
 * ones so all of them can be returned together. SpawnItem takes an instance from the pool, assigns
 * its definition and records it. DespawnItem returns the instance to the pool and drops it from
 * the list.
 */
using System.Collections.Generic;
using Entities.Visual;
using Fragment.Core;
using Fragment.Core.Pooling;
using Fragment.Core.Services;
using UnityEngine;

namespace Entities.ItemSystem
{
    public class ItemManager : AService<ItemManager>
    {
        [SerializeField] private PhysicalItem _PhysicalItemPrefab;

        private Pool<PhysicalItem> _physicalItemPool;
        private List<PhysicalItem> _activeItems;

        private const int INITIAL_POOL_SIZE = 20;

        protected override void Awake()
        {
            base.Awake();

            // The pool starts with a size of 20. New instances are parented to this manager with
            // worldPositionStays false, and Destroy is passed in for removing instances.
            _physicalItemPool = new Pool<PhysicalItem>(INITIAL_POOL_SIZE,
                () => Instantiate(_PhysicalItemPrefab, transform, false),
                Destroy);

            _activeItems = new List<PhysicalItem>();
        }

        public bool TrySpawnItem(AItemDefinition itemDefinition, out PhysicalItem item)
        {
            item = SpawnItem(itemDefinition);
            return true;
        }

        public void DespawnAllItems()
        {
            // The loop runs backwards because DespawnItem removes the entry from _activeItems, and
            // a forward loop would skip the entry after each removal.
            for (int i = _activeItems.Count - 1; i >= 0; i--)
            {
                DespawnItem(_activeItems[i]);
            }
        }

        public PhysicalItem SpawnItem(AItemDefinition itemDefinition)
        {
            PhysicalItem item = _physicalItemPool.Get();
            item.SetItem(itemDefinition);
            _activeItems.Add(item);
            return item;
        }

        public void DespawnItem(PhysicalItem item)
        {
            _physicalItemPool.Return(item);
            _activeItems.Remove(item);
        }
    }
}
