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
        Fatal
    }
}
