/*
 * A promise carrying one value, which Dispatch hands to Then listeners.
 */
using System;

namespace Fragment.Core.Promises
{
    public interface IPromise<T> : IBasePromise
    {
        IPromise<T> Then(Action<T> action);
        void        Dispatch(T t);

        void RemoveListener(Action<T> action);
    }
}
