using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Logging.Loggers;

namespace BelneVel.Logging
{
    /// <summary>
    /// Creates, maintains and manages loggers of various kinds.
    /// </summary>
    public class LoggerFactory : ILoggerFactory
    {
        private readonly Dictionary<LoggerKey, Logger> loggers;
        private readonly object syncObj;
        private ILoggerProvider[] providers;
        private bool disposed;

        /// <summary>
        /// Initializes the <see cref="LoggerFactory"/> type.
        /// </summary>
        static LoggerFactory()
        {
            // Runs once, before the type is first used; Default has no setter, so all static
            // GetLogger calls share this one instance.
            Default = new LoggerFactory();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggerFactory"/> type.
        /// </summary>
        public LoggerFactory()
        {
            providers = new ILoggerProvider[0];
            loggers = new Dictionary<LoggerKey, Logger>(100);
            syncObj = new object();
        }

        /// <summary>
        /// Gets the default <see cref="LoggerFactory"/>.
        /// </summary>
        public static ILoggerFactory Default { get; }

        /// <summary>
        /// Retieves logger for specified category.
        /// </summary>
        public static ILogger GetLogger(string categoryName) => Default.GetLogger(categoryName);

        /// <summary>
        /// Retrieves logger for specified type.
        /// </summary>
        public static ILogger GetLogger(Type type) => Default.GetLogger(type);

        /// <summary>
        /// Retrieves logger for specified type.
        /// </summary>
        public static ILogger GetLogger<T>() => Default.GetLogger(typeof (T));

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implemented explicitly because C# does not allow an instance method and the static
        /// GetLogger(string) with the same signature on one class.
        /// </summary>
        ILogger ILoggerFactory.GetLogger(string categoryName) => GetLogger(new LoggerKey(categoryName));

        ILogger ILoggerFactory.GetLogger(Type type) => GetLogger(new LoggerKey(type));

        void ILoggerFactory.AddProvider(ILoggerProvider provider)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof (LoggerFactory));
            }

            lock (syncObj)
            {
                // create a copy and add the new provider to that, so the existing loggers remain valid
                providers = providers.Concat(new[] {provider}).ToArray();

                // add this new logger to all existing loggers
                foreach (var item in loggers)
                {
                    // Every cached logger must hold one target per provider, in provider order.
                    // The lock stops a concurrent GetLogger from building a logger that misses or
                    // repeats this provider.
                    item.Value.AddLogger(GetProviderLogger(provider, item.Key));
                }
            }
        }

        /// <summary>
        /// Performs the actual disposal of all of the cached loggers and any backing resources they are holding.
        /// </summary>
        /// <param name="disposing">If the call should release any managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // Set before providers are disposed, so a repeated call returns early.
            disposed = true;
            
            lock (syncObj)
            {
                // dispose all of the providers
                foreach (var provider in providers)
                {
                    provider.Dispose();
                }
            }
        }

        /// <summary>
        /// Only ByType keys are resolved by Type; any other key uses the category name.
        /// </summary>
        private static ILogger GetProviderLogger(ILoggerProvider provider, LoggerKey key)
        {
            switch (key.InitializationType)
            {
                case LoggerInitializationType.ByType:
                    return provider.GetLogger(key.Type);
            }

            return provider.GetLogger(key.CategoryName);
        }

        private ILogger GetLogger(LoggerKey loggerKey)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(LoggerFactory));
            }

            lock (syncObj)
            {
                // Keys compare by value, so GetLogger<T>() and GetLogger(typeof(T)) share one
                // Logger. A category name equal to a type's name gets its own Logger.
                if (!loggers.TryGetValue(loggerKey, out Logger logger))
                {
                    // Logger copies this query with ToList, so each provider is asked once, while
                    // the lock is held.
                    logger = new Logger(providers.Select(provider => GetProviderLogger(provider, loggerKey)));
                    loggers.Add(loggerKey, logger);
                }

                return logger;
            }
        }
    }
}
