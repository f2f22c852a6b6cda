/*
 * Exposes the prefab that gives a definition its visual form.
 */
using UnityEngine;

namespace Entities.Visual
{
    public interface IVisualDefinition
    {
        public GameObject VisualPrefab { get; }
    }
}
