/*
 * Writes an installation log message under a LoggingCategory, with optional parameters.
 */
using BelneVel.CoreUtil.DynamicLoading.Contracts;

namespace BelneVel.DeploymentPackage.Logging
{
    public interface IOptionInstallationLogger
    {
        void Log(LoggingCategory category, string message, params object[] parameters);
    }
}
