/*
 * Event data for a target-added notification, holding the PlannedMotionTarget passed in; null is
 * stored as is.
 */
using System;

namespace LanviTix.ProgrammingCore.Execution
{
    public class TargetAddedEventArgs : EventArgs
    {
        public TargetAddedEventArgs(PlannedMotionTarget target)
        {
            PlannedMotionTarget = target;
        }

        public PlannedMotionTarget PlannedMotionTarget { get; }
    }
}
