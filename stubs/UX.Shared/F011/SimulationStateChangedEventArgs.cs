// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>Raised by the host's simulation control when the simulation starts, pauses or resets.</summary>
    public class SimulationStateChangedEventArgs : EventArgs
    {
        public SimulationStateChangedEventArgs(bool isRunning)
        {
            IsRunning = isRunning;
        }

        public bool IsRunning { get; }
    }
}
