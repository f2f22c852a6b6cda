/*
 * Three-argument signal: Dispatch invokes the typed listeners from a copy, then passes t, u and v
 * in that order as a three-element array to the base dispatch, so untyped listeners find them at
 * indexes 0 to 2.
 */
using System;
using System.Collections.Generic;

namespace Fragment.Core.Signals
{
    public class Signal<T, U, V> : BaseSignal
    {
        private readonly List<Action<T, U, V>> _listeners = new List<Action<T, U, V>>();

        public void AddListener(Action<T, U, V> callback)
        {
            AddUnique(_listeners, callback);
        }

        public void RemoveListener(Action<T, U, V> callback)
        {
            _listeners.Remove(callback);
        }

        public void Dispatch(T t, U u, V v)
        {
            foreach (Action<T, U, V> listener in _listeners.ToArray())
            {
                listener.Invoke(t, u, v);
            }
            base.Dispatch(new object[] { t, u, v });
        }

        public override void RemoveAllListeners()
        {
            _listeners.Clear();
            base.RemoveAllListeners();
        }

        public override List<Type> GetTypes()
        {
            // The order matches the Dispatch array: T, U, V.
            return new List<Type> { typeof(T), typeof(U), typeof(V) };
        }
    }
}
