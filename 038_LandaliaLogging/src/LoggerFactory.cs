/*
 * Builds and caches one composite Logger per category name or Type, each holding one provider
 * logger from every registered provider. A GetLogger call turns its argument into a LoggerKey and,
 * under syncObj, either returns the cached Logger or builds one from the current providers.
 * AddProvider and RemoveProvider swap in a new providers array and then patch every cached Logger,
 * so loggers handed out earlier follow later provider changes. Once disposed, provider changes and
 * new lookups throw ObjectDisposedException.
 */
using Landalia.Logging.Loggers;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Landalia.Logging
{
    /// <summary>
    /// Logger 工厂
    /// </summary>
    public class LoggerFactory: ILoggerFactory
    {
        /// <summary>
        /// 默认日志 工厂
        /// </summary>
        public static ILoggerFactory Default { get; }

        /// <summary>
        /// 初始化工厂 <see cref="LoggerFactory"/> class.
        /// </summary>
        static LoggerFactory()
        {
            // Runs once per AppDomain; the static GetLogger helpers all forward to this instance
            // through the interface.
            Default = new LoggerFactory();
        }

        // 日志提供者
        private ILoggerProvider[] providers;

        // 日志集合（根据名称缓存提升性能）
        private readonly Dictionary<LoggerKey, Logger> loggers;

        // 只读的日志提供者
        private IReadOnlyList<ILoggerProvider> readOnlyProviders;

        // 判断工作是否处于未使用状态
        private bool disposed;

        // 线程锁
        private readonly object syncObj;

        /// <summary>
        /// 初始化LoggerFactory的新实例 <see cref="LoggerFactory"/> class.
        /// </summary>
        public LoggerFactory()
        {
            // Starts with no providers, so a logger fetched before any AddProvider has no inner
            // loggers: its IsXxxEnabled checks return false and its writes do nothing until a
            // provider is added.
            providers = new ILoggerProvider[] { };
            readOnlyProviders = new ReadOnlyCollection<ILoggerProvider>(providers);
            // 100 is only the starting capacity; the dictionary grows as more keys are cached.
            loggers = new Dictionary<LoggerKey, Logger>(100);
            syncObj = new object();
        }

        /// <summary>
        /// 根据类别名获取日志实例
        /// </summary>
        /// <param name="categoryName">The category name for messages produced by the logger.</param>
        /// <returns>ILogger</returns>
        ILogger ILoggerFactory.GetLogger(string categoryName)
        {
            // A name key never equals a type key, so GetLogger("X") and GetLogger(typeof(X)) give
            // two separate cached loggers.
            return GetLogger(new LoggerKey(categoryName));
        }

        /// <summary>
        /// 根据类型获取日志
        /// </summary>
        /// <param name="type">日志类型</param>
        /// <returns>ILogger</returns>
        ILogger ILoggerFactory.GetLogger(Type type)
        {
            return GetLogger(new LoggerKey(type));
        }

        /// <summary>
        /// 注册新的日志提供者
        /// </summary>
        /// <param name="provider">日志提供者</param>
        void ILoggerFactory.AddProvider(ILoggerProvider provider)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(LoggerFactory));
            }

            lock (syncObj)
            {
                // Builds a new array instead of mutating the old one, so a Providers list read
                // earlier keeps its old contents, and readOnlyProviders is re-wrapped below.
                providers = providers.Concat(new[] { provider }).ToArray();
                foreach (var key in loggers)
                {
                    // Each cached Logger gets its own logger from the new provider. Adding the
                    // same provider twice adds it twice, and writes then reach it twice.
                    key.Value.AddLogger(GetProviderLogger(provider, key.Key));
                }
                readOnlyProviders = new ReadOnlyCollection<ILoggerProvider>(providers);
            }
        }

        /// <summary>
        /// 移除已有的日志提供者
        /// </summary>
        /// <param name="provider">日志提供者</param>
        public void RemoveProvider(ILoggerProvider provider)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(LoggerFactory));
            }

            lock (syncObj)
            {
                // Matches by reference and drops every copy; the removed provider is not disposed
                // here.
                providers = providers.Where(p => !ReferenceEquals(p, provider)).ToArray();
                foreach (var key in loggers)
                {
                    // Removes that provider's entries from each cached Logger, so earlier-issued
                    // loggers stop writing to it.
                    key.Value.RemoveLogger(provider);
                }
                readOnlyProviders = new ReadOnlyCollection<ILoggerProvider>(providers);
            }
        }

        /// <summary>
        /// Gets the providers.
        /// </summary>
        /// <value>
        /// The providers.
        /// </value>
        IReadOnlyList<ILoggerProvider> ILoggerFactory.Providers => readOnlyProviders;

        /// <summary>
        /// 获取日志(通过类别名)
        /// </summary>
        /// <param name="categoryName">The category name for messages produced by the logger.</param>
        /// <returns>ILogger</returns>
        public static ILogger GetLogger(string categoryName)
        {
            return Default.GetLogger(categoryName);
        }

        /// <summary>
        /// 获取日志(通过类型)
        /// </summary>
        /// <param name="type">Type.</param>
        /// <returns>ILogger</returns>
        public static ILogger GetLogger(Type type)
        {
            return Default.GetLogger(type);
        }

        /// <summary>
        /// 静态方法：获取日志
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static ILogger GetLogger<T>()
        {
            return Default.GetLogger(typeof (T));
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call returns at once, so each provider is disposed only once.
            if (disposed)
            {
                return;
            }
            disposed = true;
            lock (syncObj)
            {
                foreach (var provider in providers)
                {
                    provider.Dispose();
                }
            }
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private static ProviderLogger GetProviderLogger(ILoggerProvider provider, LoggerKey key)
        {
            // ByName keys ask the provider by category name; ByType keys ask by Type.
            var logger = key.InitializationType == LoggerInitializationType.ByName
                ? provider.GetLogger(key.CategoryName)
                : provider.GetLogger(key.Type);

            return new ProviderLogger(provider, logger);
        }

        private ILogger GetLogger(LoggerKey loggerKey)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(LoggerFactory));
            }
            lock (syncObj)
            {
                Logger logger;
                // A cache hit returns the same Logger instance for an equal key.
                if (!loggers.TryGetValue(loggerKey, out logger))
                {
                    // The Logger constructor enumerates this Select right away, inside the lock,
                    // creating one provider logger per current provider.
                    logger = new Logger(providers.Select(provider => GetProviderLogger(provider, loggerKey)));
                    loggers.Add(loggerKey, logger);
                }
                return logger;
            }
        }
    }
}
