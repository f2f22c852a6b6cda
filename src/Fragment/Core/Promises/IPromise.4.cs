/*
 * The three-value promise, with Then, Dispatch and RemoveListener all typed to match.
 */
using System;

namespace Fragment.Core.Promises
{
    public interface IPromise<T, U, V> : IBasePromise
    {
        IPromise<T, U, V> Then(Action<T, U, V> action);
        void              Dispatch(T t, U u, V v);

        void RemoveListener(Action<T, U, V> action);
    }
}
