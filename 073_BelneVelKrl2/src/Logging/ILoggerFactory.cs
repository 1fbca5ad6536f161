using System;

namespace BelneVel.Krl2.Logging
{
    /// <summary>
    /// Creates loggers by category or type.
    /// </summary>
    public interface ILoggerFactory
    {
        /// <summary>
        /// Gives a logger per category name or per type.
        /// </summary>
        ILogger GetLogger(string categoryName);

        ILogger GetLogger(Type type);
    }
}
