// Stand-in for the engine's UnityEngine.UI package (not available here): an Image's colour and fill.
using System;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        private float _fillAmount = 1f;

        public Color color { get; set; } = Color.white;

        /// <summary>Kept within 0..1.</summary>
        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Math.Clamp(value, 0f, 1f);
        }
    }
}
