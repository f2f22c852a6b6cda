/*
 * Item definition with a value kept at 0 or more in the inspector and a display colour, ordered by
 * that value.
 */
using System;
using UnityEngine;

namespace Entities.ItemSystem
{
    [CreateAssetMenu(menuName = "Gameplay/Material Definition")]
    public class MaterialDefinition : AItemDefinition, IComparable<MaterialDefinition>
    {
        [SerializeField, Min(0)] private int _Value;
        [SerializeField] private Color _Color = Color.white;

        public int Value => _Value;
        public Color Color => _Color;

        public int CompareTo(MaterialDefinition other)
        {
            if (ReferenceEquals(this, other))
                return 0;
            // Null sorts before any material; otherwise the values decide, so 2 against 5 gives a
            // negative result.
            if (ReferenceEquals(null, other))
                return 1;
            return _Value.CompareTo(other._Value);
        }
    }
}
