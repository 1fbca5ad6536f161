using System;

namespace Landalia.Logging
{
    /// <summary>
    /// Creates the loggers of one output (trace, log4net, NLog ...) for the <see cref="LoggerFactory"/>.
    /// </summary>
    public interface ILoggerProvider : IDisposable
    {
        ILogger GetLogger(string categoryName);

        ILogger GetLogger(Type type);
    }
}
