using System;

namespace BelneVel.Krl2.Logging
{
    /// <summary>
    /// Provides loggers by category or type.
    /// </summary>
    public interface ILoggerProvider : IDisposable
    {
        /// <summary>
        /// Disposable source of loggers by category or type.
        /// </summary>
        ILogger GetLogger(string categoryName);

        ILogger GetLogger(Type type);
    }
}
