using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution.Planning
{
    /// <summary>
    /// Specifies the reason for the targetReached event being fired.
    /// </summary>
    public enum TargetReachedReason
    {
        /// <summary>
        /// Represents the targetReached event being fired upon motion being fully completed.
        /// </summary>
        MotionFullyCompleted,

        /// <summary>
        /// Represents the targetReached event being fired when choosing to blend to another target.
        /// </summary>
        CompletedToBlendingPoint,

        /// <summary>
        /// Represents the targetReached event being fired when the TCP
        /// finished its motion to a C_APO/C_PTP/C_VEL target and has yet to blend to the next target.
        /// </summary>
        StoppingAtApproximationPoint
    }
}
