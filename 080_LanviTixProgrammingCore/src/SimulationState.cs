namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines the possible simulation states.
    /// </summary>
    public enum SimulationState
    {
        /// <summary>
        /// Indicates that a simulation has not been initialized yet.
        /// </summary>
        NotInitialized = 0,

        /// <summary>
        /// Indicates that a simulation is running.
        /// </summary>
        Running = 1,

        /// <summary>
        /// Indicates that a simulation is paused.
        /// </summary>
        Paused = 2,

        // Names of the other version: Stopped after a stop, Uninitialized and Idle before a start.
        Stopped = 3,
        Uninitialized = NotInitialized,
        Idle = NotInitialized,
        Start = Running,
        Ready = Stopped,
        Stop = Stopped,
        NotRunning = NotInitialized,
        Run = Running,
        Pause = Paused,
        Reset = NotInitialized,
    }
}
