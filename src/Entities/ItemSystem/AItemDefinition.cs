/*
 * Item data asset that holds a serialized name and visual prefab, and exposes them read-only as
 * the IVisualDefinition members.
 */
using Entities.Visual;
using UnityEngine;

namespace Entities.ItemSystem
{
    public abstract class AItemDefinition : ScriptableObject, IVisualDefinition
    {
        [SerializeField] private string _Name;
        [SerializeField] private GameObject _VisualPrefab;

        public string Name => _Name;
        public GameObject VisualPrefab => _VisualPrefab;
    }
}
