/*
 * Supplies the option-adding behavior used during a PLC merge, built around one object store
 * passed to the constructor. Repository options are read from that store's solution catalogs each
 * time they are enumerated. Installation is always allowed, no history is restored, deletes use a
 * default delete behavior, and an added option is never marked as a manual option.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;
using System;

namespace BelneVel.SignalConnection.KrcIoAdapter.Merge.Implementations
{
    internal class AddOptionCommandPLCMergeBehavior : IAddOptionCommandBehavior
    {
        /// <summary>
        /// Rejects a null store up front, because RepositoryOptions reads it on every enumeration
        /// and would otherwise fail later.
        /// </summary>
        internal AddOptionCommandPLCMergeBehavior([NotNull] IObjectStore objectStore)
        {
            if (objectStore == null)
                throw new ArgumentNullException("objectStore");

            this.objectStore = objectStore;
        }

        public void FileManipulationErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string manipulationLogFilePath, FileManipulationActionType actionType)
        {
        }

        public IEnumerable<IOptionDescription> RepositoryOptions
        {
            get
            {
                // The query is lazy and runs again on each enumeration, so catalogs added after
                // construction are seen. Any catalog whose "Option" entry is missing or is not an
                // IOptionDescription is dropped by the cast and the null filter.
                return objectStore.Solution.Catalogs
                                  .Select(c => c.Value)
                                  .Select(c => c["Option"] as IOptionDescription)
                                  .Where(option => option != null);
            }
        }

        public bool ShouldAddMissingOptions { get; set; }

        public HistoryRestoreType HistoryRestoreType
        {
            get { return HistoryRestoreType.NoHistory; }
        }

        public bool CanInstallOption(ICollection<OptionInstallationData> optionInstallationData, ControllerType controllerType, Version controllerVersion)
        {
            return true;
        }

        public IDeleteOptionCommandBehavior CreateDeleteOptionCommandBehavior(IOptionDescription optionToDelete, bool checkUsedDevices)
        {
            // Ignores both arguments and hands back a new default delete behavior built with
            // false.
            return new DeleteOptionCommandDefaultBehavior(false);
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
            // Returns false for every input, so added options keep their normal status.
            return false;
        }

        private readonly IObjectStore objectStore;
    }
}
