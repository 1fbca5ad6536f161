/*
 * Exposes KRL model variables together with loading state: a data-present flag, a loading flag, a
 * wait handle and a change event.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.Common
{
    public interface IKrlModelProvider
    {
        event EventHandler DataChanged;

        IEnumerable<IKrlModelVariable> GetVariables();

        bool HasData { get; }

        bool IsLoading { get; }

        WaitHandle LoadingWaitHandle { get; }
    }
}
