/*
 * Trash item definition naming the material it yields.
 */
using UnityEngine;

namespace Entities.ItemSystem
{
    [CreateAssetMenu(menuName = "Gameplay/Trash Definition")]
    public class TrashDefinition : AItemDefinition
    {
        [SerializeField] private MaterialDefinition _ResultMaterial;
        public MaterialDefinition ResultMaterial => _ResultMaterial;
    }
}
