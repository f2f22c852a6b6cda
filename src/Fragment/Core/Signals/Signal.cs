/*
 * Signal without arguments: Dispatch runs the parameterless listeners from a copy, then the base
 * untyped and once listeners with an empty array.
 */
using System;
using System.Collections.Generic;

namespace Fragment.Core.Signals
{
    /// <summary>
    /// GetTypes is not overridden; the base's empty list already matches a signal with no
    /// arguments.
    /// </summary>
    public class Signal : BaseSignal
    {
        private readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action callback)
        {
            AddUnique(_listeners, callback);
        }

        public void RemoveListener(Action callback)
        {
            _listeners.Remove(callback);
        }

        public void Dispatch()
        {
            foreach (Action listener in _listeners.ToArray())
            {
                listener.Invoke();
            }
            base.Dispatch(Array.Empty<object>());
        }

        public override void RemoveAllListeners()
        {
            _listeners.Clear();
            base.RemoveAllListeners();
        }
    }
}
