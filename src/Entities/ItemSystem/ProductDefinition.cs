/*
 * Product item definition with a material recipe, a fabrication time and a value summed from the
 * recipe.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Entities.ItemSystem
{
    [CreateAssetMenu(menuName = "Gameplay/Product Definition")]
    public class ProductDefinition : AItemDefinition
    {
        [SerializeField] private List<MaterialDefinition> _Recipe;
        [SerializeField] private float _FabricationTime;

        private const int RECIPE_SIZE = 3;

        public IEnumerable<MaterialDefinition> Recipe => _Recipe;
        public float FabricationTime => _FabricationTime;

        [UsedImplicitly]
        public int ProductValue => _Recipe?.Sum(i => i == null ? 0 : i.Value) ?? 0;
    }
}
