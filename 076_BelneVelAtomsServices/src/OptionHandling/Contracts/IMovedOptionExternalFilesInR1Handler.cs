/*
 * Declares how option external files that are reported as moved in R1 are found, deleted and
 * reconciled on a device controller. The handling methods work against the object store, the root
 * archive folder and a custom file archive. They share an externalModifiedFilesToRemove collection
 * that the caller passes in.
 */
using System.Collections.Generic;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public interface IMovedOptionExternalFilesInR1Handler
    {
        /// <summary>
        /// Takes the option's external files and the controller's external files and returns those
        /// that are identified as moved.
        /// </summary>
        List<IExternalFile> GetMovedOptionFilesInR1(List<IExternalFile> optionExternalFiles, List<IExternalFile> controllerExternalFilesList);

        IEnumerable<IExternalFile> GetMovedExternalFilesFromController(
            IOptionDescription optionToRemoveDescription,
            IDeviceController deviceController,
            IEnumerable<ExternalModifiedFile> externalModifiedFiles);

        /// <summary>
        /// Takes the same removal collection, archives and object store as HandleMovedExternalFile.
        /// It also needs the moved controller file and the option's original file as found on the
        /// controller.
        /// </summary>
        void HandleDuplicatedExternalFilesInR1(
            IExternalFile controllerMovedFile,
            ExternalModifiedFile externalModifiedFile,
            IObjectStore objectStore,
            IDeviceController deviceController,
            IExternalFile optionOriginalFile,
            IArchiveFolder rootArchiveFolder,
            IArchive customFileArchive,
            ICollection<ExternalModifiedFile> externalModifiedFilesToRemove,
            IExternalFile originalOptionExternalFileOnController);

        /// <summary>
        /// Needs both the controller's external file list and the root archive folder, not only the
        /// file to remove.
        /// </summary>
        void DeleteExternalFile(IDomainObjectList<IExternalFile> deviceControllerExternalFiles, IArchiveFolder rootArchiveFolder, IExternalFile deviceControllerFileToRemove);

        void HandleMovedExternalFile(
            ICollection<ExternalModifiedFile> externalModifiedFilesToRemove,
            IArchive customFileArchive,
            IObjectStore objectStore,
            IDeviceController deviceController,
            IArchiveFolder rootArchiveFolder,
            IExternalFile movedExternalModifiedFile,
            IExternalFile optionOriginalFile,
            ExternalModifiedFile externalModifiedFile);
    }
}
