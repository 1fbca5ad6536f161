// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>Raised by the host's simulation control when the simulation starts, pauses or resets; a handler may cancel the change.</summary>
    public class SimulationStateChangedEventArgs : EventArgs
    {
        public SimulationStateChangedEventArgs()
        {
        }

        public SimulationStateChangedEventArgs(bool isRunning)
        {
            IsRunning = isRunning;
        }

        public bool IsRunning { get; }

        /// <summary>Gets whether a handler cancelled the change.</summary>
        public bool IsCanceled { get; private set; }

        /// <summary>Cancels the change: the host keeps its state.</summary>
        public void Cancel()
        {
            IsCanceled = true;
        }
    }
}
