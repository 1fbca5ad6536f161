/*
 * Implements the delete-option behavior that AddOptionBehavior hands out; deletion is allowed by
 * the same version rule used for installing.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfo;
using System.Collections.Generic;

namespace LanviTix.SafetyConfiguration.OptionHandling
{
    internal class DeleteOptionBehavior : IDeleteOptionCommandBehavior
    {
        public void FileManipulationErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string manipulationLogFilePath, FileManipulationActionType actionType)
        {
        }

        public bool CanDeleteOption(IOptionDescription option, ICollection<OptionInstallationData> optionInstallationData, ControllerType controllerType, System.Version controllerVersion, ICollection<IOptionDescription> deviceControllerOptions)
        {
            // Only the option's MinVersion is checked; the other arguments are ignored. For
            // example, 3.0.0 is deletable, 3.0.1 is not, and a null MinVersion is not.
            System.Version optionVersion = option.MinVersion;
            return (optionVersion != null) && optionVersion.Minor == 0 && optionVersion.Build == 0;
        }

        /// <summary>
        /// Has no setter, so it is always false.
        /// </summary>
        public bool RemoveDependencies { get; }
    }
}
