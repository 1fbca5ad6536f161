/*
 * Forwards ILogger calls unchanged to the static PackageInstallationLogger methods of the same
 * names, holding no state of its own.
 */
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.Installer.Implementation;

namespace BelneVel.DeploymentPackage.Logging
{
    class PackageInstallationLoggerWrapper : ILogger
    {
        public void WriteError(string message)
        {
            PackageInstallationLogger.WriteError(message);
        }

        public void WriteInfo(string message)
        {
            PackageInstallationLogger.WriteInfo(message);
        }

        public void WriteWarning(string message)
        {
            PackageInstallationLogger.WriteWarning(message);
        }
    }
}
