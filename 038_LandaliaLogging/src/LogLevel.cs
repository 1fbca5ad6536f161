namespace Landalia.Logging
{
    /// <summary>
    /// Log levels from the most detailed to the most severe; the second names are the ones the
    /// trace and console callers use for the same level.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Verbose = Trace,
        Debug,
        Info,
        Information = Info,
        Informational = Info,
        Warn,
        Warning = Warn,
        Error,
        Severe,
        Fatal,
        Critical = Fatal,
        None,
        Off = None
    }
}
