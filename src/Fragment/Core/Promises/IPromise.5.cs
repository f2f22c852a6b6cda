/*
 * The four-value promise, where Then, Dispatch and RemoveListener all take the same four type
 * parameters.
 */
using System;

namespace Fragment.Core.Promises
{
    public interface IPromise<T, U, V, W> : IBasePromise
    {
        IPromise<T, U, V, W> Then(Action<T, U, V, W> action);
        void                 Dispatch(T t, U u, V v, W w);

        void RemoveListener(Action<T, U, V, W> action);
    }
}
