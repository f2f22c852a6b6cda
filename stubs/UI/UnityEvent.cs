// Stand-in for the engine's UnityEngine.Events (engine not available here): a no-argument event whose
// listeners are added in code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        /// <summary>Removes every registration of the same target and method.</summary>
        public void RemoveListener(UnityAction call) => _listeners.RemoveAll(listener => listener == call);

        /// <summary>Calls the listeners registered when it starts, in order.</summary>
        public void Invoke()
        {
            foreach (UnityAction listener in _listeners.ToArray())
                listener();
        }
    }
}
