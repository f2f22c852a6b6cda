// Stand-in for the engine's UnityEngine.UI package (not available here): a Button clicked by the host
// (check IsInteractable(), then onClick.Invoke()).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public bool interactable { get; set; } = true;

        /// <summary>Interactable, and no enabled CanvasGroup on this object or above it forbids interaction.</summary>
        public bool IsInteractable()
        {
            if (!interactable)
                return false;

            for (Transform current = transform; current != null; current = current.parent)
            {
                CanvasGroup group = current.GetComponent<CanvasGroup>();

                if (group != null && group.enabled && !group.interactable)
                    return false;
            }

            return true;
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
