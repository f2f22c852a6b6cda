/*
 * An untyped signal contract in which dispatch arguments travel as an object array, and listeners
 * receive the signal itself plus that array.
 */
using System;
using System.Collections.Generic;

namespace Fragment.Core.Signals
{
    public interface IBaseSignal
    {
        void Dispatch(object[] args);
        void AddListener(Action<IBaseSignal, object[]> callback);
        void AddOnce(Action<IBaseSignal, object[]>    callback);
        void RemoveListener(Action<IBaseSignal, object[]> callback);
        void RemoveAllListeners();
        List<System.Type> GetTypes();
    }
}
