/*
 * Publishes raw window messages to subscribers as WndProcEventArgs.
 */
using System;
using BelneVel.Vrp.Base;

namespace BelneVel.Vrp.Interfaces
{
    public interface IWndProcNotifier
    {
        event EventHandler<WndProcEventArgs> WndProc;
    }
}
