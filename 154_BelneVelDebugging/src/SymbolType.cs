namespace BelneVel.Debugging
{
    /// <summary>
    /// Defines the type of symbols in the interpreter communcation.
    /// </summary>
    public enum SymbolType
    {
        /// <summary>
        /// Infomation
        /// </summary>
        Info,

        /// <summary>
        /// GO
        /// </summary>
        State,

        /// <summary>
        /// STOP
        /// </summary>
        Stop,

        /// <summary>
        /// WAIT
        /// </summary>
        Wait
    }

    /// <summary>
    /// Defines the severity of a debugger message.
    /// </summary>
    public enum DebuggerMessageSeverity
    {
        /// <summary>
        /// Information
        /// </summary>
        Info,

        /// <summary>
        /// STATE
        /// </summary>
        State,

        /// <summary>
        /// QUITT
        /// </summary>
        Quitt,

        /// <summary>
        /// WAIT
        /// </summary>
        Wait,

        /// <summary>
        /// DIALOG
        /// </summary>
        Dialog,

        /// <summary>
        /// Event
        /// </summary>
        Event,
    }
}
