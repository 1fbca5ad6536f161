namespace BelneVel.KrlInterpreter.Tracing
{
    /// <summary>
    /// Represents the states of the robot's motion.
    /// </summary>
    public enum MotionState
    {
        /// <summary>
        /// The motion wasn't executed yet.
        /// </summary>
        NotExecuted,

        /// <summary>
        /// The motion is currently in state active.
        /// </summary>
        Active,

        /// <summary>
        /// The advanced run stopped the robot's movement.
        /// </summary>
        ActiveRobotStopped,

        /// <summary>
        /// The motion is completed.
        /// </summary>
        Executed,
        ActiveAndRobotStopped,
        Completed,
        Current,
        Occurrent,
        RobotStopped,
        Running
    }
}
