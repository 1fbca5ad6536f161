/*
 * Fans each log call out to a fixed set of option installation loggers, passing category, message
 * and parameters unchanged to each in turn.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.DeploymentPackage.Logging
{
    /// <summary>
    /// Writes each message to every given option installation logger.
    /// </summary>
    internal class AllOptionInstallationLogger : IOptionInstallationLogger
    {
        private readonly IList<IOptionInstallationLogger> loggers;

        internal AllOptionInstallationLogger(IEnumerable<IOptionInstallationLogger> loggers)
        {
            // The sequence is copied once, so a lazy source is enumerated only here and later
            // changes to it are not seen.
            this.loggers = loggers.ToList();
        }

        public void Log(LoggingCategory category, string message, params object[] parameters)
        {
            // Loggers are called in list order; an exception from one stops the rest from
            // receiving the message.
            foreach (var logger in this.loggers)
            {
                logger.Log(category, message, parameters);
            }
        }
    }
}
