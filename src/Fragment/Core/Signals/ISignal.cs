/*
 * A signal contract that exposes its listener as a single settable Delegate.
 */
using System;

namespace Fragment.Core.Signals
{
    public interface ISignal
    {
        Delegate listener { get; set; }
        void RemoveAllListeners();
    }
}
