namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Provide access to services of the KRC that are related to trace.
    /// </summary>
    public interface ITraceStateProvider
    {
        /// <summary>
        /// Checks if the trace execution on the device has been stopped.
        /// </summary>
        void CheckTraceExecution();

        /// <summary>
        /// Gets a value indicating whether [trace execution check is running].
        /// </summary>
        /// <value>
        /// <c>true</c> if [trace execution check is running]; otherwise, <c>false</c>.
        /// </value>
        bool TraceExecutionCheckIsRunning();

        /// <summary>
        /// Updates the trace state properties.
        /// </summary>
        /// <returns>Returns true if trace states could be updated otherwise false.</returns>
        bool UpdateTraceStateProperties();

        /// <summary>
        /// Starts the automatic update.
        /// </summary>
        void StartAutoUpdate();

        /// <summary>
        /// Stops the automatic update.
        /// </summary>
        void StopAutoUpdate();
    }
}
