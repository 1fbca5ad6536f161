namespace BelneVel.Krl2.Logging
{
    /// <summary>
    /// The severity of a log message.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,

        /// <summary>
        /// Nothing is logged.
        /// </summary>
        None,

        /// <summary>
        /// The other name of <see cref="Trace"/>.
        /// </summary>
        Diagnostic = Trace,

        /// <summary>
        /// The other name of <see cref="Warn"/>.
        /// </summary>
        Warning = Warn
    }
}
