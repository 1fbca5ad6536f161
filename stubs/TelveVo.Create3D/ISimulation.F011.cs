// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface ISimulation
    {
        event EventHandler<SimulationSpeedFactorChangedEventArgs> SpeedFactorChanged;

        /// <summary>How much faster than real time the simulation runs.</summary>
        double SpeedFactor { get; set; }

        /// <summary>The recorder of 3D animations (U3D) of the simulation.</summary>
        IU3DRecorder U3DRecorder { get; }
    }
}
