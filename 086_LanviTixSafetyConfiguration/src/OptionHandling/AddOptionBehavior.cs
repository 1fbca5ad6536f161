/*
 * Implements the add-option command behavior. An option may be installed only when exactly one
 * installation data entry is given and its version has minor and build both zero. Deletion is
 * handed to a new DeleteOptionBehavior. The error, warning and blob-extraction callbacks do
 * nothing, and UpdateOptionAsManualOption always returns false.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts.DeviceInfo;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;

namespace LanviTix.SafetyConfiguration.OptionHandling
{
    internal class AddOptionBehavior : IAddOptionCommandBehavior
    {
        public void FileManipulationErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string manipulationLogFilePath, FileManipulationActionType actionType)
        {
        }

        public bool CanInstallOption(ICollection<OptionInstallationData> optionInstallationData, ControllerType controllerType, System.Version controllerVersion)
        {
            // Zero or several entries return false; the count check also keeps Single from
            // throwing.
            if (optionInstallationData.Count == 1)
            {
                System.Version optionVersion = optionInstallationData.Single().OptionVersion;
                // Examples: 2.0.0 gives true, 2.1.0 gives false, and a version built from only two
                // parts, such as new Version(2, 0), has Build -1 and gives false.
                return (optionVersion != null) && optionVersion.Minor == 0 && optionVersion.Build == 0;
            }
            return false;
        }

        public IDeleteOptionCommandBehavior CreateDeleteOptionCommandBehavior(IOptionDescription optionToDelete, bool checkUsedDevices)
        {
            // Both arguments are ignored and a fresh instance is returned on each call.
            return new DeleteOptionBehavior();
        }

        public void FileUpdateErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string updateLogFilePath)
        {
        }

        public void FileUpdateWarningsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> warnings)
        {
        }
        
        public void FileDeleteErrorsOccurred(IOptionDescription optionDescription, ICollection<FileDeleteError> errors)
        {
        }
        
        public void ExtractBlobFiles(IOptionDescription option, IDeviceController deviceController, IObjectStore objectStore)
        {
        }

        public bool UpdateOptionAsManualOption(IOptionDescription addedOption, ICollection<OptionInstallationData> optionInstallationData)
        {
            return false;
        }

        public bool ShouldAddMissingOptions { get; set; }

        /// <summary>
        /// There is no setter or initializer, so this keeps the enum's default value.
        /// </summary>
        public HistoryRestoreType HistoryRestoreType { get; }

        /// <summary>
        /// Starts as an empty list.
        /// </summary>
        public IEnumerable<IOptionDescription> RepositoryOptions { get; } = new List<IOptionDescription>();
    }
}
