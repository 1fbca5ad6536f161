namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Aif
{
    /// <summary>
    /// States of the compile process.
    /// </summary>
    internal enum CompileState
    {
        /// <summary>
        /// Step one of the compile process is initiated. This is set directly on triggering of the compile process.
        /// </summary>
        CompileInitiated,

        /// <summary>
        /// The compile process has been started and is actually running.
        /// </summary>
        CompileStarted,

        /// <summary>
        /// There is currently no compile process being executed.
        /// </summary>
        NotCompiling
    }
}
