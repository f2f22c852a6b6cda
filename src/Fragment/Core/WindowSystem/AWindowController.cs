/*
 * Base for window behaviour, driven by WindowManager. Opening stores the context, runs the
 * subclass hook and then raises OnWindowOpened. Closing raises OnWindowClosed with the return
 * value, runs the subclass hook and then asks the registered WindowManager to untrack and destroy
 * this instance.
 */
using Fragment.Core.Signals;
using UnityEngine;

namespace Fragment.Core.WindowSystem
{
    public abstract class AWindowController : MonoBehaviour
    {
        public Signal         OnWindowOpened { get; } = new Signal();
        public Signal<object> OnWindowClosed { get; } = new Signal<object>();
        
#region Open/close logic

        protected object CurrentContext { get; private set; }
    
        public void OpenWindow(object context)
        {
            // The context is stored before OnOpenWindow so that subclasses can read it there.
            CurrentContext = context;
            OnOpenWindow();
            OnWindowOpened.Dispatch();
        }

        /// <summary>
        /// Only use this function to close the window
        /// </summary>
        protected void CloseWindow(object returnValue = null)
        {
            OnWindowClosed.Dispatch(returnValue);
            OnCloseWindow();
            
            Kernel.Service<WindowManager>().CloseWindow(this);
        }

        #endregion

        protected abstract void OnOpenWindow();
        protected abstract void OnCloseWindow();
    }
}
