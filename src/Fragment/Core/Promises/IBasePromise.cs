/*
 * The surface shared by every promise arity: a state, chainable progress, fail and finally
 * listeners, report methods that feed those listeners, and ways to clear or count listeners.
 */
using System;

namespace Fragment.Core.Promises
{
    public interface IBasePromise
    {
        BasePromise.PromiseState State { get; }

        IBasePromise Progress(Action<float> listener);
        IBasePromise Fail(Action<Exception> listener);
        IBasePromise Finally(Action          listener);

        void ReportFail(Exception ex);
        void ReportProgress(float progress);

        void RemoveAllListeners();
        void RemoveProgressListeners();
        void RemoveFailListeners();

        int ListenerCount();
    }
}
