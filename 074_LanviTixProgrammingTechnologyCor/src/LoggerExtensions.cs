/*
 * Adds a CreateLogEntry extension that builds a new LogEntry for the given logger and level.
 */
using Landalia.Logging;

namespace LanviTix.Programming.TechnologyCore
{
    public static class LoggerExtensions
    {
        public static ILogEntry CreateLogEntry( this ILogger logger, LogLevel logLevel )
        {
            return new LogEntry( logger, logLevel );
        }
    }
}
