/*
 * Builds a logger provider from two delegates: one decides which levels are enabled, and the other
 * receives each accepted message with its category. Every logger it creates calls back into Log,
 * which applies the level filter before invoking the delegate.
 */
namespace Landalia.WorkVisual.Scripting.Interactive.Control;

using System;
using JetBrains.Annotations;
using Landalia.Logging;

internal class TemporaryLoggerProvider : ILoggerProvider
{
    private readonly Func<LogLevel, bool> isEnabled;
    private readonly Action<LogLevel, string, string> log;

    private bool disposed;

    /// <summary>
    /// Both delegates are required; passing null for either throws ArgumentNullException at
    /// construction.
    /// </summary>
    public TemporaryLoggerProvider([NotNull] Func<LogLevel, bool> isEnabled, [NotNull] Action<LogLevel, string, string> log)
    {
        if (isEnabled == null)
        {
            throw new ArgumentNullException(nameof(isEnabled));
        }

        if (log == null)
        {
            throw new ArgumentNullException(nameof(log));
        }

        this.isEnabled = isEnabled;
        this.log = log;
    }

    ~TemporaryLoggerProvider()
    {
        this.Dispose(false);
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    public ILogger GetLogger(string categoryName)
    {
        return new TemporaryLogger(this, categoryName);
    }

    public ILogger GetLogger(Type type)
    {
        return new TemporaryLogger(this, type);
    }

    public bool IsEnabled(LogLevel level)
    {
        return this.isEnabled(level);
    }

    public void Log(LogLevel level, string message, string categoryName)
    {
        if (this.IsEnabled(level))
        {
            this.log(level, message, categoryName);
        }
    }

    /// <summary>
    /// The provider holds no resources of its own, so disposing only sets the disposed flag.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!this.disposed)
        {
            // default dispose
        }

        this.disposed = true;
    }
}
