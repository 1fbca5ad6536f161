namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>
    /// Represents the possible states of a motion device.
    /// </summary>
    public enum MotionDriverState
    {
        /// <summary>
        /// The device is not known by the interpreter's system
        /// </summary>
        NotExisting,

        /// <summary>
        /// The device is initialized
        /// </summary>
        Initialized,

        /// <summary>
        /// The device is active
        /// </summary>
        Active,

        /// <summary>
        /// The device is in error state
        /// </summary>
        Error
    }
}
