// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's simulation control (play, pause, reset).</summary>
    public interface ISimulationControlViewModel
    {
        event EventHandler<SimulationStateChangedEventArgs> SimulationRunStateChanged;

        bool IsSimulationAtStart { get; }

        bool IsSimulationPaused { get; }

        bool IsSimulationRunning { get; }

        void PauseSimulation();

        void ResetSimulation();

        void ResetSimulation(bool force);

        void SwitchRunState();
    }
}
