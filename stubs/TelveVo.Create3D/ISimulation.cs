// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface ISimulation
    {
        event EventHandler SimulationStarted;
        event EventHandler SimulationReset;
        event EventHandler SimulationStopped;
        bool IsRunning { get; }
        void ScheduleCallback(double delay, SimEventSchedulingOrder order, Action<double> callback);
        void Update();

        double Elapsed { get; }
        void Reset();

        event EventHandler<SimulationSpeedFactorChangedEventArgs> SpeedFactorChanged;

        /// <summary>How much faster than real time the simulation runs.</summary>
        double SpeedFactor { get; set; }

        /// <summary>The recorder of 3D animations (U3D) of the simulation.</summary>
        IU3DRecorder U3DRecorder { get; }

        void Pause();

        /// <summary>Runs the simulation until the time given.</summary>
        void Run(double untilTime);

        /// <summary>Raised when the simulation starts running.</summary>
        event EventHandler SimulationRun;

        /// <summary>Whether a simulation run is going on (running or paused, not reset).</summary>
        bool IsActive { get; }
    }
}
