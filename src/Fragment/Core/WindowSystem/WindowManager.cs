/*
 * Service that spawns window prefabs under one root canvas and tracks which instances are open.
 * OpenWindow instantiates the prefab, records it, orders it by its definition's priority, lets it
 * initialise with the context and then raises OnWindowOpened. CloseWindow is reached from a
 * window's own CloseWindow. It raises OnWindowClosed, then untracks and destroys the instance. The
 * open-window list is shared by both paths and stops an instance from being closed twice.
 */
using System.Collections.Generic;
using Fragment.Core.Services;
using Fragment.Core.Signals;
using UnityEngine;

namespace Fragment.Core.WindowSystem
{
    public class WindowManager : AService<WindowManager>
    {
        [SerializeField] private Transform _WindowRootCanvas;
        
        public Signal<AWindowController> OnWindowOpened { get; } = new Signal<AWindowController>();
        public Signal<AWindowController> OnWindowClosed { get; } = new Signal<AWindowController>();

        /// <summary>
        /// Holds only instances created by OpenWindow and not yet closed.
        /// </summary>
        private List<AWindowController> _openWindows = new List<AWindowController>();
        
        public AWindowController OpenWindow(WindowDefinition windowDefinition, object context = null)
        {
            AWindowController window = InstantiateWindowOnRootCanvas(windowDefinition.WindowPrefab);
            _openWindows.Add(window);
            
            // The priority is used directly as a sibling index. With three windows already under
            // the canvas, priority 1 puts the new one second, drawing it above the first and below
            // the rest. Equal priorities compete for the same slot, and the window set last takes
            // it.
            SetWindowPriority(window, windowDefinition.Priority);
            
            window.OpenWindow(context);
            
            OnWindowOpened.Dispatch(window);

            return window;
        }
        
        public void CloseWindow(AWindowController windowInstance)
        {
            if (_openWindows.Contains(windowInstance))
            {
                // Listeners run while the window is still listed and alive. Destroy only takes
                // effect at the end of the frame.
                OnWindowClosed.Dispatch(windowInstance);
                _openWindows.Remove(windowInstance);
                
                DestroyWindowInstance(windowInstance);
            }
            else
            {
                Debug.LogWarning("Attempting to close a window that's not in the list of open windows!", windowInstance);
            }
        }

        private void SetWindowPriority(AWindowController windowInstance, int priority)
        {
            windowInstance.transform.SetSiblingIndex(priority);
        }

        private AWindowController InstantiateWindowOnRootCanvas(AWindowController windowPrefab)
        {
            return Instantiate(windowPrefab, _WindowRootCanvas);
        }

        private void DestroyWindowInstance(AWindowController windowInstance)
        {
            Destroy(windowInstance.gameObject);
        }
    }
}
