// Stand-in for TextMesh Pro (package not available here): a text component holding its string.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
