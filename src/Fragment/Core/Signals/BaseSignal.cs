/*
 * Untyped signal whose listeners receive the signal and its arguments as an object array. The
 * typed subclasses call this Dispatch after their own listeners, so untyped and once listeners
 * hear every typed dispatch.
 */
using System;
using System.Collections.Generic;

namespace Fragment.Core.Signals
{
    /// <summary>
    /// Listeners are invoked from a copy, so they may add or remove listeners while it dispatches.
    /// </summary>
    public class BaseSignal : IBaseSignal
    {
        private readonly List<Action<IBaseSignal, object[]>> _listeners     = new List<Action<IBaseSignal, object[]>>();
        private readonly List<Action<IBaseSignal, object[]>> _onceListeners = new List<Action<IBaseSignal, object[]>>();

        public void Dispatch(object[] args)
        {
            // The once list is copied and cleared before any listener runs, so a listener that
            // calls AddOnce during this dispatch is kept for the next one, and a nested Dispatch
            // cannot invoke the same once listeners twice.
            Action<IBaseSignal, object[]>[] onceListeners = _onceListeners.ToArray();
            _onceListeners.Clear();

            foreach (Action<IBaseSignal, object[]> listener in _listeners.ToArray())
            {
                listener.Invoke(this, args);
            }
            // Once listeners run after the persistent ones; removing one during this dispatch no
            // longer stops it, since it is already in the copy.
            foreach (Action<IBaseSignal, object[]> listener in onceListeners)
            {
                listener.Invoke(this, args);
            }
        }

        public void AddListener(Action<IBaseSignal, object[]> callback)
        {
            AddUnique(_listeners, callback);
        }

        /// <summary>
        /// Invoked on the next dispatch only.
        /// </summary>
        public void AddOnce(Action<IBaseSignal, object[]> callback)
        {
            AddUnique(_onceListeners, callback);
        }

        public void RemoveListener(Action<IBaseSignal, object[]> callback)
        {
            _listeners.Remove(callback);
            _onceListeners.Remove(callback);
        }

        public virtual void RemoveAllListeners()
        {
            _listeners.Clear();
            _onceListeners.Clear();
        }

        public virtual List<Type> GetTypes()
        {
            // The base signal has no typed arguments, so the list is empty; subclasses list their
            // own types.
            return new List<Type>();
        }

        /// <summary>
        /// Adding a listener that is already there does nothing.
        /// </summary>
        protected static void AddUnique<TCallback>(List<TCallback> listeners, TCallback callback)
        {
            if (!listeners.Contains(callback))
            {
                listeners.Add(callback);
            }
        }
    }
}
