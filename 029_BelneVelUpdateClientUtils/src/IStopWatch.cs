/*
 * Internal timing abstraction: a source starts a watch, which reports Elapsed and returns a
 * TimeSpan from Stop.
 */
using System;

namespace BelneVel.Update.ClientUtils
{
    internal interface IStopWatchSource
    {
        IStopWatch Start();
    }

    internal interface IStopWatch
    {
        TimeSpan Elapsed { get; }

        TimeSpan Stop();
    }
}
