/*
 * Runs the MSI executions grouped in one container as a single install step and reports the ones
 * that ended needing a reboot. The constructor builds the package element info from the option
 * identifier, normalised minimum version and tool name, and keeps the installer starter that
 * Execute calls once per execution. Initialize derives the Modification kind from the executions'
 * actions, Execute runs them and forwards reboot results to the session, and Compensate is empty,
 * so a rollback undoes nothing here.
 */
using BelneVel.Atoms.Device;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Installer.ExternalTools;
using BelneVel.DeploymentPackage.Logging;
using JetBrains.Annotations;
using System;
using System.IO;
using System.Linq;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class ExecuteExternalToolAction : InstallAction
    {
        private readonly IOptionInstallationLogger logger;
        private readonly OptionMsiExecutionContainer optionMsiExecutionContainer;
        /// <summary>
        /// Used only in Initialize, to choose between Removed and DeactivatedWithUserIntervention
        /// when any execution uninstalls.
        /// </summary>
        private readonly bool silentUninstall;
        private readonly IWindowsInstallerStarter windowsInstallerStarter;

        /// <summary>
        /// The element's action text comes from GetActionName and its type is ExternalTool; the
        /// sequence both names the step and, cast to int, gives its order, while subOrder is passed
        /// on unchanged.
        /// </summary>
        internal ExecuteExternalToolAction([NotNull] OptionMsiExecutionContainer optionMsiExecutionContainer,
            [NotNull] IWindowsInstallerStarter windowsInstallerStarter,
            [CanBeNull] IOptionInstallationLogger logger, InstallSequence sequence, int subOrder, bool silentUninstall)
            : base(new PackageElementInfo(new ExternalFileManifest
            {
                Action = GetActionName(optionMsiExecutionContainer.OptionDescription, optionMsiExecutionContainer.ExternalToolName),
                ElementType = KrcElementType.ExternalTool.ToString()
            }), sequence.ToString(), optionMsiExecutionContainer.ExternalToolName, (int) sequence, subOrder)
        {
            if (windowsInstallerStarter == null)
            {
                throw new ArgumentNullException("windowsInstallerStarter");
            }

            if (optionMsiExecutionContainer == null)
            {
                throw new ArgumentNullException("optionMsiExecutionContainer");
            }
            this.windowsInstallerStarter = windowsInstallerStarter;
            this.logger = logger;
            this.optionMsiExecutionContainer = optionMsiExecutionContainer;
            this.silentUninstall = silentUninstall;
        }

        public override void Compensate()
        {
        }

        public override void Execute(IInstallationSession session)
        {
            // Every execution runs, in container order, before any result is inspected.
            var msiExecutionResults = new System.Collections.Generic.List<MessageInfo>();
            foreach (var msiExecution in optionMsiExecutionContainer.MsiExecutions)
            {
                var logfileName = LogFileNameCreator.GetLogFileName(optionMsiExecutionContainer.OptionDescription,
                    optionMsiExecutionContainer.InstallationAction, optionMsiExecutionContainer.ExternalToolName, msiExecution.RelativeStartup);
                // Logs go to a fixed directory, and the file name is built from option,
                // installation action, tool name and the execution's RelativeStartup, so each
                // execution in a container can get its own log.
                var logFilePath = Path.Combine(@"C:\KRC\Roboter\Log", logfileName);
                var result = windowsInstallerStarter.ExecuteMsiExecution(msiExecution, logFilePath,
                    optionMsiExecutionContainer.ExternalToolName, Name, logger);
                msiExecutionResults.Add(result);
            }

            foreach (var msiExecutionResult in msiExecutionResults)
            {
                // The message code is read as a Windows Installer code; only the two
                // success-with-reboot codes reach session notifications, and all other results are
                // not passed on here.
                var windowsInstallerErrorCode = (WindowsInstallerErrorCode) msiExecutionResult.Code;
                if (windowsInstallerErrorCode == WindowsInstallerErrorCode.ErrorSuccessRebootInitiated
                    || windowsInstallerErrorCode == WindowsInstallerErrorCode.ErrorSuccessRebootRequired)
                {
                    session.Notifications.Add(msiExecutionResult);
                }
            }
        }

        public override void Initialize(IInstallationSession environment)
        {
            // The three checks run in order and each match overwrites the one before, so Uninstall
            // beats Update, which beats Install. For example, a container with one Install and one
            // Update execution yields Modified, and one with no matching execution stays Unknown.
            Modification = ModificationType.Unknown;
            if (optionMsiExecutionContainer.MsiExecutions.Any(execution => execution.MsiInstallationAction == MsiInstallationAction.Install))
            {
                Modification = ModificationType.Added;
            }
            if (optionMsiExecutionContainer.MsiExecutions.Any(execution => execution.MsiInstallationAction == MsiInstallationAction.Update))
            {
                Modification = ModificationType.Modified;
            }
            if (optionMsiExecutionContainer.MsiExecutions.Any(execution => execution.MsiInstallationAction == MsiInstallationAction.Uninstall))
            {
                Modification = silentUninstall ? ModificationType.Removed : ModificationType.DeactivatedWithUserIntervention;
            }
        }

        /// <summary>
        /// The version is normalised and printed with three components; for example, identifier
        /// Opt, normalised version 1.2.0 and tool Setup give "Opt (V1.2.0) - Setup".
        /// </summary>
        private static string GetActionName(IOptionDescription optionDescription, string externalToolName)
        {
            return optionDescription.Identifier + " (V" + optionDescription.MinVersion.NormalizeVersion().ToString(3)
                + ") - " + externalToolName;
        }
    }
}
