/*
 * Supplies option installation loggers per option and installation action, identified by either
 * OptionData or IOptionDescription. It also supplies one logger covering all option installations.
 * It closes all log file streams and manages extra log actions.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.DeploymentPackage.Logging
{
    public interface IOptionInstallationLoggerFactory
    {
        IOptionInstallationLogger GetLoggerInstance(OptionData optionData, InstallationAction type);
        IOptionInstallationLogger GetLoggerInstance(IOptionDescription optionDescription, InstallationAction type);
        IOptionInstallationLogger GetAllOptionInstallationLoggerInstances();
        void CloseAllLogFileStreams();
        /// <summary>
        /// Registers an extra callback that receives a category and a message;
        /// ClearAdditionalLogActions removes all registered callbacks.
        /// </summary>
        void AddAdditionalLogAction(Action<LoggingCategory, string> logAction);
        void ClearAdditionalLogActions();
    }
}
