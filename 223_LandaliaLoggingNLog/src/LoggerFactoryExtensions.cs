namespace Landalia.Logging.NLog
{
    public static class LoggerFactoryExtensions
    {
        /// <summary>
        /// Adds a provider writing through the NLog configuration of the program; returns the same
        /// factory so further providers can be chained.
        /// </summary>
        public static ILoggerFactory AddNLog(this ILoggerFactory factory)
        {
            factory.AddProvider(new NLogLoggerProvider());

            return factory;
        }
    }
}
