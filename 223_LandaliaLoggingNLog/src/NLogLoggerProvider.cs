using System;
using NLogManager = NLog.LogManager;

namespace Landalia.Logging.NLog
{
    /// <summary>
    /// LoggerProvider handing each category on to the NLog logger of that name.
    /// </summary>
    public class NLogLoggerProvider : ILoggerProvider
    {
        public ILogger GetLogger(string categoryName)
        {
            return new NLogLogger(NLogManager.GetLogger(categoryName));
        }

        public ILogger GetLogger(Type type)
        {
            // Named like NLog's own class loggers, so rules on namespaces apply.
            return GetLogger(type.FullName);
        }

        public void Dispose()
        {
            NLogManager.Flush();
        }
    }
}
