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
    }
}
