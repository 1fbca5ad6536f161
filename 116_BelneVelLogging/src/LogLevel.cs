namespace BelneVel.Logging
{
    /// <summary>
    /// Log levels from the most detailed to the most severe.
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
