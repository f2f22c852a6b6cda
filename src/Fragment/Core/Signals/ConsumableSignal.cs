using System;
using System.Collections.Generic;
using System.Linq;

namespace Fragment.Core.Signals
{
    /// <summary>
    /// You can add multiple callbacks to this signal.
    /// You can then dispatch this signal where the callbacks will get invoked in order of their priority.
    ///
    /// When calling the dispatch function you will get a bool back, if any of the subscribers consumed the event.
    /// </summary>
    public class ConsumableSignal : BaseSignal
    {
        /// <summary>
        /// Sorted ascending, so the lowest priority number is invoked first.
        /// </summary>
        private SortedSet<Listener> _listeners = new SortedSet<Listener>();

        
        public void AddListener(Func<bool> callback, int priority)
        {
            AddUnique(_listeners, callback, priority);
        }

        public void RemoveListener(Func<bool> callback)
        {
            // Removes every entry whose callback equals the given delegate.
            _listeners.RemoveWhere(l => l.Callback == callback);
        }

        public override List<Type> GetTypes()
        {
            return new List<Type>();
        }

        /// <summary>
        /// Stops at the first callback that returns true, and later listeners are skipped. If none
        /// consumes it, the base dispatch runs with null and false is returned.
        /// </summary>
        public bool Dispatch()
        {
            foreach (Listener listener in _listeners)
            {
                if (listener.Callback.Invoke())
                {
                    return true;
                }
            }
            Dispatch(null);
            return false;
        }

        private void AddUnique(SortedSet<Listener> listeners, Func<bool> callback, int priority)
        {
            // Duplicates are found by delegate equality; adding the same callback again keeps its
            // first priority.
            bool IsNotDuplicate(Listener listener) => listener.Callback != callback;

            if (listeners.All(IsNotDuplicate))
            {
                listeners.Add(new Listener(callback, priority));
            }
        }

        public override void RemoveAllListeners()
        {
            _listeners.Clear();

            base.RemoveAllListeners();
        }

        private class Listener : IComparable<Listener>
        {
            public int Priority;
            public Func<bool> Callback;
            private static int _nextOrder;
            private readonly int _order = _nextOrder++;

            public int CompareTo(Listener other)
            {
                // Equal priorities keep the order they were added in.
                return Priority != other.Priority ? Priority.CompareTo(other.Priority) : _order.CompareTo(other._order);
            }

            public Listener(Func<bool> callback, int priority)
            {
                Priority = priority;
                Callback = callback;
            }
        }
    }
}
