namespace Landalia.Logging.Loggers
{
    /// <summary>
    /// 提供者记录器
    /// </summary>
    internal class ProviderLogger
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProviderLogger"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="logger">The logger.</param>
        public ProviderLogger(ILoggerProvider provider, ILogger logger)
        {
            // Keeps the provider beside its logger so RemoveLogger can find a provider's entries
            // by reference. The pair cannot change once built.
            Provider = provider;
            Logger = logger;
        }

        /// <summary>
        /// Gets the provider.
        /// </summary>
        /// <value>
        /// The provider.
        /// </value>
        public ILoggerProvider Provider { get; }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        public ILogger Logger { get; }
    }
}
