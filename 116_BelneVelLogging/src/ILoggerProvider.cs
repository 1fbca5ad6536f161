using System;

namespace BelneVel.Logging
{
    /// <summary>
    /// Creates the loggers of one output for the <see cref="LoggerFactory"/>.
    /// </summary>
    public interface ILoggerProvider : IDisposable
    {
        ILogger GetLogger(string categoryName);

        ILogger GetLogger(Type type);
    }
}
