/*
 * Runs a project activation while registry flags on the option marker tell it which options to add
 * or delete. ActivateProject clears all flags, sets an add or delete flag for each listed option,
 * and then calls ExecuteActivation. ExecuteActivation can first deploy the project into a
 * not-activated package before activating it. Afterwards, the errors and warnings logged for each
 * listed option are collected into the result. FinalizeActivation always runs: it clears the
 * installation source, restores the not-activated package backup and clears the flags again, even
 * when activation fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.Logging;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public class ProjectOptionSetupFacade : IProjectOptionSetupFacade
    {
        private readonly IOptionInstallationLoggerParser logParser;

        private readonly IRegistrySetupOptionMarker optionMarker;

        private readonly IProjectActivator projectActivator;

        private readonly IProjectDeployment projectDeployment;

        public ProjectOptionSetupFacade(
            [NotNull] IProjectActivator projectActivator,
            [NotNull] IRegistrySetupOptionMarker optionMarker,
            [NotNull] IProjectDeployment projectDeployment,
            [NotNull] IOptionInstallationLoggerParser logParser)
        {
            this.projectActivator = projectActivator ?? throw new ArgumentNullException("projectActivator");
            this.optionMarker = optionMarker ?? throw new ArgumentNullException("optionMarker");
            this.projectDeployment = projectDeployment ?? throw new ArgumentNullException("projectDeployment");
            this.logParser = logParser ?? throw new ArgumentNullException("logParser");
        }

        public ProjectActivationResult ActivateProject(
            [NotNull] ProjectInfo projectInfo,
            [NotNull] FullDeviceInfo fullDeviceInfo,
            bool generateNotActivatedPackage,
            ReadOnlyCollection<OptionInstallationInfo> projectPartOptionInstallationInfos = null)
        {
            // A null list is treated as empty, so only activation and clean-up run.
            projectPartOptionInstallationInfos = projectPartOptionInstallationInfos ?? new List<OptionInstallationInfo>().AsReadOnly();
     
            try
            {
                // Starts from a clean flag state, so only the options listed in this call are
                // marked.
                this.optionMarker.ClearAllActivationOptionFlags();

                foreach (var installationInfo in projectPartOptionInstallationInfos)
                {
                    switch (installationInfo.InstallationAction)
                    {
                        case InstallationAction.Installation:
                            this.optionMarker.SetAddOptionFlagDuringProjectActivation(installationInfo.OptionData.Name);
                            break;

                        case InstallationAction.Uninstallation:
                            this.optionMarker.SetDeleteOptionFlagDuringProjectActivation(installationInfo.OptionData.Name);
                            break;

                        case InstallationAction.Update:
                            // Update and unknown actions throw after earlier entries may already
                            // be flagged. The finally block clears those flags again.
                            throw new NotSupportedException("InstallationAction.Update not supported");

                        default:
                            throw new ArgumentOutOfRangeException("projectPartOptionInstallationInfos");
                    }
                }

                this.ExecuteActivation(projectInfo, fullDeviceInfo, generateNotActivatedPackage);

                // ToList forces log parsing inside the try block, before FinalizeActivation runs.
                return new ProjectActivationResult(this.GetFileManipulationErrors(projectPartOptionInstallationInfos).ToList());
            }
            finally
            {
                this.FinalizeActivation();
            }
        }

        private void ExecuteActivation(ProjectInfo projectInfo, FullDeviceInfo fullDeviceInfo, bool generateNotActivatedPackage)
        {
            // The not-activated package is produced only when requested and the project has a
            // path. The current package is backed up first, so FinalizeActivation can restore it.
            if (generateNotActivatedPackage &&
                !string.IsNullOrEmpty(projectInfo.Path))
            {
                this.projectDeployment.BackupNotActivatedPackage();

                this.projectDeployment.DeployProjectToNotActivatedPackage(projectInfo, fullDeviceInfo);
            }

            // The path is cleared on the info before it is passed to the activator.
            projectInfo.Path = string.Empty;
            this.projectActivator.ActivateProject(projectInfo, fullDeviceInfo);
        }

        private void FinalizeActivation()
        {
            // The inner finally makes flag clearing run even when clearing the source or restoring
            // the backup throws.
            try
            {
                this.optionMarker.ClearInstallationSource();
                this.projectDeployment.RestoreNotActivatedPackageBackup();
            }
            finally
            {
                this.optionMarker.ClearAllActivationOptionFlags();
            }
        }

        /// <summary>
        /// Lazy: asks the log parser for Error and Warning entries of each option under its
        /// installation action, and yields them in list order.
        /// </summary>
        private IEnumerable<string> GetFileManipulationErrors(IEnumerable<OptionInstallationInfo> optionInstallationInfos)
        {
            LoggingCategory[] categoriesToParse = { LoggingCategory.Error, LoggingCategory.Warning };
            foreach (var optionInstallationInfo in optionInstallationInfos)
            {
                var errors = this.logParser.Parse(optionInstallationInfo.OptionData, optionInstallationInfo.InstallationAction, categoriesToParse);
                foreach (var error in errors)
                {
                    yield return error;
                }
            }
        }
    }
}
