// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>An event of a motion occurred at a simulation time.</summary>
    public class RrsEventOccurredEventArgs : EventArgs
    {
        public RrsEventOccurredEventArgs(int eventId, double simulationTime)
        {
            this.EventId = eventId;
            this.SimulationTime = simulationTime;
        }

        public int EventId { get; }

        public double SimulationTime { get; }
    }
}
