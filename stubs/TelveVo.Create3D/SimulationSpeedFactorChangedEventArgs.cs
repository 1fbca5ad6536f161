// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised by the simulation when its speed factor changes.</summary>
    public class SimulationSpeedFactorChangedEventArgs : EventArgs
    {
        public SimulationSpeedFactorChangedEventArgs(double speedFactor)
        {
            this.SpeedFactor = speedFactor;
        }

        public double SpeedFactor { get; }
    }
}
