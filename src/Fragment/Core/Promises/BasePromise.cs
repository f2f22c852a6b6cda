/*
 * Holds the settled state and the progress, fail and finally listeners shared by every promise. A
 * failure goes through ReportFail, which records the exception, runs the fail listeners and then
 * Settle. A success is split: a subclass calls Resolve to claim the state, runs its own value
 * listeners, then calls Settle, as Promise<T>.Dispatch does. Settle runs the finally listeners and
 * clears every list, so a listener added afterwards either runs at once or is dropped, depending
 * on the state.
 */
using System;
using System.Collections.Generic;

namespace Fragment.Core.Promises
{
    /// <summary>
    /// Settles once; listeners are kept only while it is pending and cleared when it settles.
    /// </summary>
    public abstract class BasePromise : IBasePromise
    {
        public enum PromiseState
        {
            Pending,
            Resolved,
            Failed
        }

        private readonly List<Action<float>>     _progressListeners = new List<Action<float>>();
        private readonly List<Action<Exception>> _failListeners     = new List<Action<Exception>>();
        private readonly List<Action>            _finallyListeners  = new List<Action>();
        private          Exception               _exception;

        public PromiseState State { get; private set; }

        public IBasePromise Progress(Action<float> listener)
        {
            // Once settled, a progress listener is dropped without being called, because no
            // further progress can reach it.
            if (State == PromiseState.Pending)
            {
                _progressListeners.Add(listener);
            }
            return this;
        }

        /// <summary>
        /// Runs at once when the promise has already failed.
        /// </summary>
        public IBasePromise Fail(Action<Exception> listener)
        {
            if (State == PromiseState.Pending)
            {
                _failListeners.Add(listener);
            }
            else if (State == PromiseState.Failed)
            {
                listener.Invoke(_exception);
            }
            return this;
        }

        /// <summary>
        /// Runs once the promise resolves or fails; at once when it already has.
        /// </summary>
        public IBasePromise Finally(Action listener)
        {
            if (State == PromiseState.Pending)
            {
                _finallyListeners.Add(listener);
            }
            else
            {
                listener.Invoke();
            }
            return this;
        }

        public void ReportFail(Exception ex)
        {
            if (State != PromiseState.Pending)
            {
                return;
            }

            // State is set before the listeners run, so a Fail listener added from inside one of
            // them is invoked at once rather than queued into a list that is about to be cleared.
            _exception = ex;
            State = PromiseState.Failed;
            foreach (Action<Exception> listener in _failListeners.ToArray())
            {
                listener.Invoke(ex);
            }
            Settle();
        }

        public void ReportProgress(float progress)
        {
            // Progress is not checked against the state; after settling the lists are empty, so a
            // late report reaches no one.
            foreach (Action<float> listener in _progressListeners.ToArray())
            {
                listener.Invoke(progress);
            }
        }

        /// <summary>
        /// Marks the promise resolved; returns false when it had already settled.
        /// </summary>
        protected bool Resolve()
        {
            if (State != PromiseState.Pending)
            {
                return false;
            }

            // Only the state changes here; the caller must then run its listeners and call Settle,
            // or the Finally listeners never run and the lists are never cleared.
            State = PromiseState.Resolved;
            return true;
        }

        /// <summary>
        /// Runs the Finally listeners, then forgets every listener.
        /// </summary>
        protected void Settle()
        {
            foreach (Action listener in _finallyListeners.ToArray())
            {
                listener.Invoke();
            }
            RemoveAllListeners();
        }

        public virtual void RemoveAllListeners()
        {
            _progressListeners.Clear();
            _failListeners.Clear();
            _finallyListeners.Clear();
        }

        public void RemoveProgressListeners()
        {
            _progressListeners.Clear();
        }

        public void RemoveFailListeners()
        {
            _failListeners.Clear();
        }

        public virtual int ListenerCount()
        {
            return _progressListeners.Count + _failListeners.Count + _finallyListeners.Count;
        }
    }
}
