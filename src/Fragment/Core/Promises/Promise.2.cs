using System;
using System.Collections.Generic;

namespace Fragment.Core.Promises
{
    public class Promise<T> : BasePromise, IPromise<T>
    {
        private readonly List<Action<T>> _listeners = new List<Action<T>>();
        private          T               _value;

        /// <summary>
        /// Runs at once with the value when the promise has already resolved.
        /// </summary>
        public IPromise<T> Then(Action<T> action)
        {
            if (State == PromiseState.Pending)
            {
                _listeners.Add(action);
            }
            else if (State == PromiseState.Resolved)
            {
                action.Invoke(_value);
            }
            return this;
        }

        /// <summary>
        /// Resolves the promise with t and runs the Then, then the Finally listeners; ignored once settled.
        /// </summary>
        public void Dispatch(T t)
        {
            if (!Resolve())
            {
                return;
            }

            _value = t;
            foreach (Action<T> listener in _listeners.ToArray())
            {
                listener.Invoke(t);
            }
            Settle();
        }

        public void RemoveListener(Action<T> action)
        {
            _listeners.Remove(action);
        }

        public override void RemoveAllListeners()
        {
            _listeners.Clear();
            base.RemoveAllListeners();
        }

        public override int ListenerCount()
        {
            return _listeners.Count + base.ListenerCount();
        }
    }
}
