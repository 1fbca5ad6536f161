using System;

namespace BelneVel.Logging
{
    /// <summary>
    /// Hands out loggers that write to every registered <see cref="ILoggerProvider"/>.
    /// </summary>
    public interface ILoggerFactory : IDisposable
    {
        ILogger GetLogger(string categoryName);

        ILogger GetLogger(Type type);

        void AddProvider(ILoggerProvider provider);
    }
}
