/*
 * Wraps one UI Image: the colour and fill amount are passed straight to it, and Image clamps the
 * fill to the range 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Entities.UI.Components
{
    public class ProgressBarController : MonoBehaviour
    {
        [SerializeField] private Image _FillImage;

        public void SetColor(Color color)
        {
            _FillImage.color = color;
        }

        public void SetFillAmount(float fillAmount)
        {
            _FillImage.fillAmount = fillAmount;
        }
    }
}
