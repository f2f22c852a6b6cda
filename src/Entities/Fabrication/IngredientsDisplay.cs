/*
 * Colors a fixed row of images with the ingredients' material colors in sorted order. Every image
 * is cleared first, null entries are skipped, and ingredients beyond the number of images are
 * dropped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Entities.ItemSystem;

namespace Entities.Fabrication
{
    public class IngredientsDisplay : MonoBehaviour
    {
        [SerializeField] private Image[] _IngredientImages;

        public void Display(IEnumerable<MaterialDefinition> ingredients)
        {
            List<MaterialDefinition> sortedIngredients = ingredients.ToList();
            // Sorting a copy with the default comparer leaves the caller's collection as it was
            // and gives the same icon order for any insertion order.
            sortedIngredients.Sort();

            foreach (Image image in _IngredientImages)
            {
                image.color = Color.clear;
            }

            int imageIndex = 0;

            foreach (MaterialDefinition material in sortedIngredients)
            {
                if (material == null)
                {
                    continue;
                }

                if (imageIndex >= _IngredientImages.Length)
                {
                    return;
                }

                _IngredientImages[imageIndex].color = material.Color;
                imageIndex++;
            }
        }
    }
}
