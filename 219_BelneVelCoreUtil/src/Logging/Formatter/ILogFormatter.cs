/*
 * Contract for converting a log entry to a string.
 */
namespace BelneVel.CoreUtil.Logging.Formatter
{
    public interface ILogFormatter
    {
        string Format(LogEntry log);
    }
}
