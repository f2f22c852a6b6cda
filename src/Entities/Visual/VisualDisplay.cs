using UnityEngine;

namespace Entities.Visual
{
    public class VisualDisplay : MonoBehaviour
    {
        private GameObject _currentVisual;

        /// <summary>
        /// Shows an instance of the definition's visual prefab under this object, replacing the one
        /// shown before.
        /// </summary>
        public void Display(IVisualDefinition visualDefinition)
        {
            Hide();
            _currentVisual = Instantiate(visualDefinition.VisualPrefab, transform);
        }

        public void Hide()
        {
            if (_currentVisual != null)
            {
                Destroy(_currentVisual);
                _currentVisual = null;
            }
        }
    }
}
