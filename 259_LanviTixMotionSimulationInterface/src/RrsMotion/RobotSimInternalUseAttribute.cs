using System;

namespace LanviTix.MotionSimulationInterface.RrsMotion
{
    /// <summary>
    /// Marks a member (or accessor) that only the robot simulation itself sets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, Inherited = false)]
    public sealed class RobotSimInternalUseAttribute : Attribute
    {
    }
}
