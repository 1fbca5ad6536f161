/*
 * Reports simulation progress on a path through heartbeat events, a path-changed event and the
 * current LogicalPosition.
 */
using System;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServicesInterfaces
{
    public interface ISimulationProgressProvider
    {
        event EventHandler<SimulationHeartBeatEventArgs> SimulationHeartBeat;

        event EventHandler SimulationPathChanged;

        IPath Path { get; set; }

        double LogicalPosition { get; }
    }
}
