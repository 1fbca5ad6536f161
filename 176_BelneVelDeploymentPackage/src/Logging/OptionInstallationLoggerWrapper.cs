/*
 * Adapts an IOptionInstallationLogger to the ILogger interface, mapping error, info and warning
 * writes to the matching LoggingCategory. The null check in the constructor makes a missing logger
 * fail at construction instead of on the first write.
 */
using System;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.DeploymentPackage.Logging
{
    internal class OptionInstallationLoggerWrapper : ILogger
    {
        private readonly IOptionInstallationLogger logger;

        public OptionInstallationLoggerWrapper(IOptionInstallationLogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            this.logger = logger;
        }

        public void WriteError(string message)
        {
            this.logger.Log(LoggingCategory.Error, message);
        }

        public void WriteInfo(string message)
        {
            this.logger.Log(LoggingCategory.Info, message);
        }

        public void WriteWarning(string message)
        {
            this.logger.Log(LoggingCategory.Warning, message);
        }
    }
}
