/*
 * A promise with no value, so Dispatch takes no arguments.
 */
using System;

namespace Fragment.Core.Promises
{
    public interface IPromise : IBasePromise
    {
        IPromise Then(Action action);
        void     Dispatch();

        void RemoveListener(Action action);
    }
}
