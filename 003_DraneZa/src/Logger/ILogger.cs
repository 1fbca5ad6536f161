namespace DraneZa.Logger
{
    /// <summary>
    /// A log destination registered at a <see cref="LogManager"/>.
    /// </summary>
    public interface ILogger
    {
        void SetLogLevel(LogLevel logLevel);

        void LogMsg(LogEntry logEntry);
    }
}
