// Stand-in for the engine's UnityEngine.UI package (not available here): a Button clicked by the host
// (check IsInteractable(), then onClick.Invoke()).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>No CanvasGroup on this object or above it forbids interaction.</summary>
        public bool IsInteractable()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                CanvasGroup group = current.GetComponent<CanvasGroup>();

                if (group != null && !group.interactable)
                    return false;
            }

            return true;
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
