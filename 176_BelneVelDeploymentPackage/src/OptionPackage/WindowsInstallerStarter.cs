/*
 * Runs msiexec.exe for one MSI install, update or uninstall step through the injected
 * IProcessStarter, then turns its exit code into a MessageInfo on success or an InstallerException
 * on failure. The constructor fixes the UI level once, and ExecuteMsiExecution builds the command
 * line, creates the log folder, waits for msiexec and maps the result. Error paths log through
 * PackageInstallationLogger before returning the exception to throw.
 */
namespace BelneVel.DeploymentPackage.OptionPackage
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.DeploymentPackage.Installer;
    using BelneVel.DeploymentPackage.Installer.ExternalTools;
    using BelneVel.DeploymentPackage.Installer.Implementation;
    using BelneVel.DeploymentPackage.Logging;
    using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
    
    using MsiInstallationAction = BelneVel.DeploymentPackage.Installer.ExternalTools.MsiInstallationAction;

    /// <summary>
    ///     Provides the windows installer starter methods
    /// </summary>
    internal class WindowsInstallerStarter : IWindowsInstallerStarter
    {
        /// <summary>
        /// Used both to expand environment variables and to run msiexec synchronously, so tests can
        /// replace the actual process start.
        /// </summary>
        private readonly IProcessStarter processStarter;

        private readonly string silentMode;

        /// <summary>
        ///     Initializes a new instance of the <see cref="WindowsInstallerStarter" /> class.
        /// </summary>
        /// <param name="processStarter">The process starter.</param>
        /// <param name="isKrcRunning">if set to <c>true</c> the installer runs without any user interface.</param>
        /// <exception cref="System.ArgumentNullException">processStarter</exception>
        internal WindowsInstallerStarter(IProcessStarter processStarter, bool isKrcRunning)
        {
            if (processStarter == null)
            {
                throw new ArgumentNullException(nameof(processStarter));
            }

            this.processStarter = processStarter;
            // "/qn" runs msiexec with no user interface at all, while "/passive" shows only a
            // progress bar without asking anything.
            this.silentMode = isKrcRunning ? "/qn" : "/passive";
        }

        /// <summary>
        ///     Executes the msi execution.
        /// </summary>
        /// <param name="logPath">The log path.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="msiExecution">The msi execution.</param>
        /// <param name="externalToolName">Name of the external tool.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <returns>MessageInfo.</returns>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">MsiInstallationAction</exception>
        public MessageInfo ExecuteMsiExecution(MsiExecution msiExecution, string logPath, string externalToolName, string actionName, IOptionInstallationLogger logger)
        {
            string msiExecutablePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "msiexec.exe");
            // The log path is expanded first so that a value such as "%TEMP%\x\install.log"
            // creates the real folder; msiexec cannot write its log into a folder that does not
            // exist.
            Directory.CreateDirectory(Path.GetDirectoryName(this.processStarter.ResolveEnvironmentVariables(logPath)));

            string installerAction;
            // Install and Update both use "/i", because msiexec applies an update to an already
            // installed product through the same switch.
            switch (msiExecution.MsiInstallationAction)
            {
                case MsiInstallationAction.Install:
                case MsiInstallationAction.Update:
                    installerAction = "/i";
                    break;
                case MsiInstallationAction.Uninstall:
                    installerAction = "/x";
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(MsiInstallationAction), (int)msiExecution.MsiInstallationAction, typeof(MsiInstallationAction));
            }

            // For Install with Path "a.msi", "/passive", logPath "l.log" and Arguments "X=1" this
            // yields: /i "a.msi" /passive /norestart /log "l.log" REBOOT=ReallySuppress X=1; the
            // caller's own arguments come last.
            string arguments = installerAction + " \"" + msiExecution.Path + "\" " + this.silentMode + " /norestart /log \"" + logPath + "\" REBOOT=ReallySuppress " + msiExecution.Arguments;
            // The whole command line is expanded again, so variables in the MSI path, the log path
            // and the extra arguments are all resolved.
            arguments = this.processStarter.ResolveEnvironmentVariables(arguments);
            // Blocks until msiexec exits; the raw exit code is cast straight to the enum, so
            // values it does not name still reach the switch below.
            var returnCode = (WindowsInstallerErrorCode)this.processStarter.StartProcessAndWaitForExit(msiExecutablePath, arguments, logger);
            // Only the three success codes return normally, and the code's name is used both as
            // message text and as message key.
            switch (returnCode)
            {
                case WindowsInstallerErrorCode.ErrorSuccess:
                case WindowsInstallerErrorCode.ErrorSuccessRebootInitiated:
                case WindowsInstallerErrorCode.ErrorSuccessRebootRequired:

                    //everything ok
                    return new MessageInfo {Code = (int)returnCode, Message = returnCode.ToString("G"), MessageArguments = new List<string> { externalToolName, msiExecution.RelativeStartup }, MessageKey = returnCode.ToString("G")};
            }

            // ThrowException only builds and logs the exception, so this throw is what actually
            // ends the method for any other exit code.
            throw ThrowException(returnCode, externalToolName, msiExecution.RelativeStartup, actionName, logger);
        }

        /// <summary>
        /// Decides whether an execution entry applies: WorkVisual entries are always skipped, the
        /// execution time must match, and the type must fit the install or uninstall action.
        /// </summary>
        private static bool ShouldExecute(BaseExternalToolExecutionMetaData execution, InstallationAction installationAction, ExternalToolExecutionTime executionTime)
        {
            var workVisualExternalToolExecutionMetaData = execution as WorkVisualExternalToolExecutionMetaData;
            if (workVisualExternalToolExecutionMetaData != null)
            {
                return false;
            }

            if (execution.ExecutionTime != executionTime)
            {
                return false;
            }

            switch (execution.Type)
            {
                case ExternalToolExecutionType.Install:
                    return installationAction == InstallationAction.Installation;
                case ExternalToolExecutionType.Uninstall:
                    return installationAction == InstallationAction.Uninstallation;
            }

            return false;
        }

        private static Exception ThrowException(WindowsInstallerErrorCode errorCode, string externalToolName, string relativeStartup, string actionName, IOptionInstallationLogger logger)
        {
            // The code's name ("G") and its number ("D") are both passed, so undefined exit codes
            // still show their numeric value.
            MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.AtomsOptionHandling, ErrorCode.ExternalToolInstallationException, externalToolName, relativeStartup, errorCode.ToString("G"), errorCode.ToString("D"));
            PackageInstallationLogger.Log(logger, LoggingCategory.Error, "[{0}]\t{1}", 0, actionName, errorInfo.Message);
            return new InstallerException(errorInfo);
        }

        /// <summary>
        /// Same as above, but takes the tool name and startup path from the metadata objects
        /// instead of plain strings.
        /// </summary>
        private static Exception ThrowException(WindowsInstallerErrorCode errorCode, ExternalToolMetaData externalTool, BaseExternalToolExecutionMetaData execution, string actionName, IOptionInstallationLogger logger)
        {
            MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.AtomsOptionHandling, ErrorCode.ExternalToolInstallationException, externalTool.Name, execution.Startup, errorCode.ToString("G"), errorCode.ToString("D"));
            PackageInstallationLogger.Log(logger, LoggingCategory.Error, "[{0}]\t{1}", 0, actionName, errorInfo.Message);
            return new InstallerException(errorInfo);
        }
    }
}
