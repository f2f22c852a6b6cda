/*
 * A promise carrying two values, which Dispatch hands to the Then listeners.
 */
using System;

namespace Fragment.Core.Promises
{
    public interface IPromise<T, U> : IBasePromise
    {
        IPromise<T, U> Then(Action<T, U> action);
        void           Dispatch(T t, U u);

        void RemoveListener(Action<T, U> action);
    }
}
