/*
 * Source of low-level key events, each delivered with LowLevelKeyEventArgs.
 */
using System;

namespace BelneVel.Common.ApplicationServices.SystemEvents
{
    public interface ILowLevelKeyProvider
    {
        event EventHandler<LowLevelKeyEventArgs> LowLevelKeyEvent;
    }
}
