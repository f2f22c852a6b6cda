/*
 * Asset holding the list of product definitions, exposed as an enumerable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Entities.ItemSystem
{
    [CreateAssetMenu(menuName = "Gameplay/Products Provider")]
    public class ProductsProvider : ScriptableObject
    {        
        [SerializeField] private List<ProductDefinition> _Products;
        public IEnumerable<ProductDefinition> Products => _Products;
    }
}
