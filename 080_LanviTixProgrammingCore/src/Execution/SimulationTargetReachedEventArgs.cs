/*
 * Event data for a simulation target-reached notification, holding the PlannedMotionTarget passed
 * in; null is not rejected.
 */
using System;

namespace LanviTix.ProgrammingCore.Execution
{
    public class SimulationTargetReachedEventArgs : EventArgs
    {
        public SimulationTargetReachedEventArgs(PlannedMotionTarget target)
        {
            PlannedMotionTarget = target;
        }

        public PlannedMotionTarget PlannedMotionTarget { get; }
    }
}
