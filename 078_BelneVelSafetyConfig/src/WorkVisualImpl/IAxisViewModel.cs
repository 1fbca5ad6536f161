namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// Exposing some members from axis view model.
    /// </summary>
    public interface IAxisViewModel
    {
        /// <summary>
        /// Gets a value indicating whether this axis is a coupling axis.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is coupling; otherwise, <c>false</c>.
        /// </value>
        bool IsCoupling { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is simulated.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is simulated; otherwise, <c>false</c>.
        /// </value>
        bool IsSimulated { get; }

        /// <summary>
        /// Gets the name of the robot.
        /// </summary>
        /// <value>
        /// The name of the robot.
        /// </value>
        string RobotName { get; }
    }
}
