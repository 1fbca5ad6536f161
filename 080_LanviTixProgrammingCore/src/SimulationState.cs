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
        Stopped,
        Uninitialized
    }
}
