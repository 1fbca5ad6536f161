using System;
using System.Collections.Generic;

namespace Landalia.Logging
{
    /// <summary>
    /// Hands out loggers that write to every registered <see cref="ILoggerProvider"/>.
    /// </summary>
    public interface ILoggerFactory : IDisposable
    {
        IReadOnlyList<ILoggerProvider> Providers { get; }

        ILogger GetLogger(string categoryName);

        ILogger GetLogger(Type type);

        void AddProvider(ILoggerProvider provider);

        void RemoveProvider(ILoggerProvider provider);
    }
}
