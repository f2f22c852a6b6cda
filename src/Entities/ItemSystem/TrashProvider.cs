/*
 * Asset holding the list of trash definitions, exposed as an enumerable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Entities.ItemSystem
{
    [CreateAssetMenu(menuName = "Gameplay/Trash Provider")]
    public class TrashProvider : ScriptableObject
    {
        [SerializeField] private List<TrashDefinition> _Trash;
        public IEnumerable<TrashDefinition> Trash => _Trash;
    }
}
