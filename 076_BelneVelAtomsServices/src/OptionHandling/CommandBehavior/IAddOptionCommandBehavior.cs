using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts.DeviceInfo;
using Syritia.ObjectStore;

namespace BelneVel.AtomsServices.OptionHandling.CommandBehavior
{
    /// <summary>
    /// Extends the shared file-manipulation error callback with the steps that are specific to
    /// adding an option.
    /// </summary>
    public interface IAddOptionCommandBehavior : IOptionCommandBehavior
    {
        /// <summary>
        /// These are the options offered by the repository, which are the candidates for
        /// installation.
        /// </summary>
        IEnumerable<IOptionDescription> RepositoryOptions { get; }

        /// <summary>
        /// Controls whether missing dependent options are added together with the selected option.
        /// </summary>
        bool ShouldAddMissingOptions { get; set; }

        /// <summary>
        /// Read-only here; the implementation decides how history is restored.
        /// </summary>
        HistoryRestoreType HistoryRestoreType { get; }

        /// <summary>
        /// Checks if an option can be installed or not, taking controller type and version into consideration.
        /// If it is a simulation, the installed options are also taken into consideration.
        /// </summary>
        /// <param name="optionInstallationData">Option installation Data</param>
        /// <param name="controllerType">Controller type</param>
        /// <param name="controllerVersion">Controller version</param>
        /// <returns><c>true</c> if it can be installed, <c>false</c> otherwise.</returns>
        bool CanInstallOption(ICollection<Contracts.OptionInstallationData> optionInstallationData, ControllerType controllerType, System.Version controllerVersion);

        /// <summary>
        /// Builds a matching delete behavior for an option. It is used when an added option has to
        /// be removed again.
        /// </summary>
        IDeleteOptionCommandBehavior CreateDeleteOptionCommandBehavior(IOptionDescription optionToDelete, bool checkUsedDevices);

        /// <summary>
        /// Errors come with the path of the update log, so the caller can point to the details.
        /// </summary>
        void FileUpdateErrorsOccurred(IOptionDescription optionDescription, ICollection<Interfaces.FileManipulation.FileManipulationError> errors, string updateLogFilePath);
        /// <summary>
        /// Unlike the error overload, warnings carry no log path.
        /// </summary>
        void FileUpdateWarningsOccurred(IOptionDescription optionDescription, ICollection<Interfaces.FileManipulation.FileManipulationError> warnings);

        /// <summary>
        /// Reports file deletion errors separately from manipulation and update errors.
        /// </summary>
        void FileDeleteErrorsOccurred(IOptionDescription optionDescription, ICollection<Interfaces.FileDelete.FileDeleteError> errors);

        /// <summary>
        /// Writes the option's stored files into the object store for the given controller.
        /// </summary>
        void ExtractBlobFiles(IOptionDescription option, IDeviceController deviceController, IObjectStore objectStore);
        /// <summary>
        /// Returns whether the added option was updated as a manual option.
        /// </summary>
        bool UpdateOptionAsManualOption(IOptionDescription addedOption, ICollection<Contracts.OptionInstallationData> optionInstallationData);
    }
}
