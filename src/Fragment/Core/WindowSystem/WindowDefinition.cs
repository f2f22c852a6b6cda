/*
 * Asset that pairs a window prefab with a Priority. WindowManager applies the Priority as the
 * window's sibling index under its root canvas.
 */
using UnityEngine;

namespace Fragment.Core.WindowSystem
{
    [CreateAssetMenu(fileName = "NewWindowDefinition", menuName = "Fragment/WindowDefinition", order = 0)]
    public class WindowDefinition : ScriptableObject
    {
        [SerializeField] private AWindowController _WindowPrefab;
        [SerializeField] private int               _Priority;

        public AWindowController WindowPrefab => _WindowPrefab;
        public int               Priority     => _Priority;
    }
}
