/*
 * Adapts the logging base class to a TemporaryLoggerProvider: each logger remembers its category
 * name, or the full type name, and hands enabled checks and messages back to that provider. The
 * exception overload appends the exception's message on a new line after the message text.
 */
namespace Landalia.WorkVisual.Scripting.Interactive.Control;

using Landalia.Logging;
using Landalia.Logging.Loggers;

internal class TemporaryLogger : LoggerBase
{
    private readonly TemporaryLoggerProvider temporaryLoggerProvider;
    private readonly string categoryName;

    public TemporaryLogger(TemporaryLoggerProvider temporaryLoggerProvider, string categoryName)
    {
        this.temporaryLoggerProvider = temporaryLoggerProvider;
        this.categoryName = categoryName;
    }

    public TemporaryLogger(TemporaryLoggerProvider temporaryLoggerProvider, System.Type type)
        : this(temporaryLoggerProvider, type.FullName)
    {
    }

    public override bool IsEnabled(LogLevel level)
    {
        return this.temporaryLoggerProvider.IsEnabled(level);
    }

    public override void Log(LogLevel level, string message, System.Exception exception)
    {
        this.Log(level, message + System.Environment.NewLine + exception.Message);
    }

    public override void Log(LogLevel level, string message)
    {
        this.temporaryLoggerProvider.Log(level, message, this.categoryName);
    }
}
