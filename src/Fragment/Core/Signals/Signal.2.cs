/*
 * Signal with one typed argument: typed listeners run first from a copy, then the argument is
 * boxed into a one-element array for the base's untyped and once listeners.
 */
using System;
using System.Collections.Generic;

namespace Fragment.Core.Signals
{
    public class Signal<T> : BaseSignal
    {
        private readonly List<Action<T>> _listeners = new List<Action<T>>();

        public void AddListener(Action<T> callback)
        {
            AddUnique(_listeners, callback);
        }

        public void RemoveListener(Action<T> callback)
        {
            _listeners.Remove(callback);
        }

        public void Dispatch(T t)
        {
            foreach (Action<T> listener in _listeners.ToArray())
            {
                listener.Invoke(t);
            }
            base.Dispatch(new object[] { t });
        }

        public override void RemoveAllListeners()
        {
            // Clears the typed list as well as the base lists, which the base method alone does
            // not reach.
            _listeners.Clear();
            base.RemoveAllListeners();
        }

        public override List<Type> GetTypes()
        {
            // The list has one type, matching the one-element array passed to the base Dispatch.
            return new List<Type> { typeof(T) };
        }
    }
}
