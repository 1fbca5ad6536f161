/*
 * Decides whether a delete-option command may remove an option, and logs uninstallation details.
 * The caller supplies the options chosen for deletion and a logger factory when constructing the
 * object. CanDeleteOption throws if any option in the installation data is missing from that
 * selection; otherwise it logs each entry and returns true. File manipulation errors are passed to
 * a shared logger under the uninstallation action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.FileManipulation;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;

namespace BelneVel.DeploymentPackage.OptionPackage.ProjectInstallation
{
    public class DeleteOptionCommandKrcBehavior : IDeleteOptionCommandBehavior
    {
        /// <summary>
        /// Both references are required. removeDependencies is only stored and exposed through
        /// RemoveDependencies.
        /// </summary>
        public DeleteOptionCommandKrcBehavior([NotNull] IList<OptionData> selectedOptionsToDelete, [NotNull] IOptionInstallationLoggerFactory loggerFactory,
            bool removeDependencies)
        {
            if (selectedOptionsToDelete == null)
                throw new ArgumentNullException("selectedOptionsToDelete");
            if (loggerFactory == null)
                throw new ArgumentNullException("loggerFactory");
            this.selectedOptionsToDelete = selectedOptionsToDelete;
            this.loggerFactory = loggerFactory;
            RemoveDependencies = removeDependencies;
        }

        public bool RemoveDependencies { get; private set; }

        public bool CanDeleteOption(IOptionDescription option, ICollection<OptionInstallationData> optionInstallationData, ControllerType controllerType,
            Version controllerVersion, ICollection<IOptionDescription> deviceControllerOptions)
        {
            // The check runs before any logging, so a missing selection leaves nothing logged for
            // this call.
            ThrowIfNotAllOptionsAreSelected(option, optionInstallationData.Select(installationData => installationData.Option));
            foreach (var installationData in optionInstallationData)
            {
                loggerFactory.GetLoggerInstance(installationData.Option, InstallationAction.Uninstallation).Log(LoggingCategory.Info, "{0} {1}.",
                    installationData.Message, installationData.AdditionalInformation);
            }
            // Never returns false; the only way this method refuses is the exception thrown by the
            // check above.
            return true;
        }

        public void FileManipulationErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string manipulationLogFilePath,
            FileManipulationActionType actionType)
        {
            FileManipulationKrcLogger.LogOptionCommandErrors(errors, optionDescription, actionType, loggerFactory.GetLoggerInstance(optionDescription, InstallationAction.Uninstallation));
        }

        private void ThrowIfNotAllOptionsAreSelected(IOptionDescription option, IEnumerable<IOptionDescription> dependentOptions)
        {
            foreach (var dependentOption in dependentOptions)
            {
                // Compares a selected option's Name with the dependent option's Identifier,
                // ignoring case, so "abc" and "ABC" match. An empty dependent sequence passes
                // without a check.
                if (selectedOptionsToDelete.Any(
                        selectedOptionToDelete => selectedOptionToDelete.Name.Equals(dependentOption.Identifier, StringComparison.InvariantCultureIgnoreCase)) ==
                    false)
                {
                    // The exception names the option being deleted and the first dependent option
                    // found unselected.
                    throw ErrorHelper.CreateException(ExceptionSource.Unknown, ErrorCode.DependentOptionShouldBeRemoved, null,
                        option.Identifier, dependentOption.Identifier);
                }
            }
        }

        /// <summary>
        /// Stored as the caller's own list reference, so later changes the caller makes to it
        /// affect the check.
        /// </summary>
        private readonly IList<OptionData> selectedOptionsToDelete;

        private readonly IOptionInstallationLoggerFactory loggerFactory;
    }
}
