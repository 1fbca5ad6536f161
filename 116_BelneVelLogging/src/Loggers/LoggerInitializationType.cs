namespace BelneVel.Logging.Loggers
{
    /// <summary>
    /// Whether a logger was requested by category name or by type.
    /// </summary>
    internal enum LoggerInitializationType
    {
        ByName,
        ByType
    }
}
