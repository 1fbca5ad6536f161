using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// Class for handling options on customer file area that target files in R1 area (Kernsoftware)
    /// </summary>
    public class MovedOptionExternalFilesInR1Handler : IMovedOptionExternalFilesInR1Handler
    {
        private readonly IExternalFilesUtilitiesWrapper externalFilesUtilitiesWrapper;

        public MovedOptionExternalFilesInR1Handler([NotNull] IExternalFilesUtilitiesWrapper externalFilesUtilitiesWrapper)
        {
            if (externalFilesUtilitiesWrapper == null)
            {
                throw new ArgumentNullException(nameof(externalFilesUtilitiesWrapper));
            }

            // wrapper for testing purpose in else assembly
            this.externalFilesUtilitiesWrapper = externalFilesUtilitiesWrapper;
        }
        /// <summary>
        /// Returns option external files that are located in R1 that are copies to external files in R1
        /// </summary>
        /// <param name="optionExternalFiles"></param>
        /// <param name="controllerExternalFilesList"></param>
        /// <returns>original KSS files that has now moved option files</returns>
        public List<IExternalFile> GetMovedOptionFilesInR1(List<IExternalFile> optionExternalFiles, List<IExternalFile> controllerExternalFilesList)
        {
            var movedOriginalFilesInR1 = new List<IExternalFile>();
            // Only option files with an archive path that contains the R1 prefix, case ignored,
            // are used; a null or empty path is dropped before ToUpperInvariant could fail on it.
            foreach (var optionExternalFile in optionExternalFiles.Where(x => !string.IsNullOrEmpty(x.ArchiveFolderPath)).ToList().Where(cef => cef.ArchiveFolderPath.ToUpperInvariant().Contains(OptionHandlingConstants.ExternalFilesPartialKrcR1Prefix.ToUpperInvariant())))
            {
                // A match needs the same file name, a different full path, and a path that is also
                // inside R1. The first match wins; for an option file without a match nothing is
                // added.
                var controllerExtFile = controllerExternalFilesList.FirstOrDefault(x =>
                {
                    var resultFileName = Path.GetFileName(x.ArchiveFolderPath)?.ToUpperInvariant();
                    var optionExternalFileName = Path.GetFileName(optionExternalFile.ArchiveFolderPath)
                        .ToUpperInvariant();

                    if (string.IsNullOrEmpty(resultFileName))
                    {
                        return false;
                    }

                    return optionExternalFileName.Equals(resultFileName) &&
                           !optionExternalFile.ArchiveFolderPath.ToUpperInvariant().Equals(x.ArchiveFolderPath.ToUpperInvariant()) &&
                           x.ArchiveFolderPath.ToUpperInvariant().Contains(OptionHandlingConstants.ExternalFilesPartialKrcR1Prefix.ToUpperInvariant());
                });
                if (controllerExtFile != null)
                {
                    movedOriginalFilesInR1.Add(controllerExtFile);
                }
            }
            
            return movedOriginalFilesInR1;
        }

        /// <summary>
        /// Extracts files in R1 that were moved on controller
        /// </summary>
        /// <param name="optionToRemoveDescription"></param>
        /// <param name="deviceController"></param>
        /// <param name="externalModifiedFiles"></param>
        /// <returns></returns>
        public IEnumerable<IExternalFile> GetMovedExternalFilesFromController(IOptionDescription optionToRemoveDescription,
            IDeviceController  deviceController, IEnumerable<ExternalModifiedFile> externalModifiedFiles)
        {
            var movedExternalModifiedFilesInR1 = new List<IExternalFile>();

            // A path counts when its upper-cased form contains either constant, so these constants
            // must be upper case to match.
            foreach (var externalModifiedFile in externalModifiedFiles.Where(cef =>
                cef.Path.ToUpperInvariant().Contains(
                    OptionHandlingConstants.ArchiveFolderKrcR1PartialPath) ||
                cef.Path.ToUpperInvariant().Contains(
                    OptionHandlingConstants
                        .ActionParameterKrcR1FolderPart)))
            {
                var optionOriginalFile = GetOptionOriginalFile(optionToRemoveDescription,
                    externalModifiedFile);
                if (optionOriginalFile != null)
                {
                    var optionOriginalManifestActionParameter = optionOriginalFile.Manifest.ActionParameter.ToUpperInvariant();
                    var optionFile = externalModifiedFile.OptionExternalFile.Manifest.ActionParameter.ToUpperInvariant();
                    
                    //if action parameter are the same then it is original file not copied in R1
                    if (!optionOriginalManifestActionParameter.Equals(optionFile))
                    {
                        // FirstOrDefault can return null, and that null is not added to the result.
                        var deviceControllerArchiveFile = deviceController.ExternalFiles.FirstOrDefault(x =>
                        {
                            var externalModifiedResultFileName = Path.GetFileName(externalModifiedFile.Path)?.ToUpperInvariant();
                            var deviceContollerXArchiveFile = Path.GetFileName(x.ArchiveFolderPath)?.ToUpperInvariant();
                            var deviceControllerManifestAction = x.Manifest?.ActionParameter.ToUpperInvariant();

                            if (externalModifiedResultFileName == null ||
                                deviceContollerXArchiveFile == null ||
                                deviceControllerManifestAction == null)
                            {
                                return false;
                            }

                            return externalModifiedResultFileName.Equals(deviceContollerXArchiveFile) &&
                                   optionOriginalManifestActionParameter != deviceControllerManifestAction &&
                                   deviceControllerManifestAction.Contains(
                                       OptionHandlingConstants
                                           .ActionParameterKrcR1FolderPart);
                        });

                        if (deviceControllerArchiveFile != null)
                        {
                            movedExternalModifiedFilesInR1.Add(deviceControllerArchiveFile);
                        }
                    }
                }
            }

            return movedExternalModifiedFilesInR1;
        }

        /// <summary>
        /// Handles moved external files in R1
        /// First it maps the option original file path with the controller moved file, copies contents to correct path,
        /// deletes R1 file
        /// </summary>
        /// <param name="controllerMovedFile"></param>
        /// <param name="externalModifiedFile"></param>
        /// <param name="objectStore"></param>
        /// <param name="deviceController"></param>
        /// <param name="optionOriginalFile"></param>
        /// <param name="rootArchiveFolder"></param>
        /// <param name="customFileArchive"></param>
        /// <param name="externalModifiedFilesToRemove"></param>
        /// <param name="originalOptionExternalFileOnController"></param>
        public void HandleDuplicatedExternalFilesInR1(IExternalFile controllerMovedFile,
            ExternalModifiedFile externalModifiedFile,
            IObjectStore objectStore, IDeviceController deviceController, IExternalFile optionOriginalFile,
            IArchiveFolder rootArchiveFolder, IArchive customFileArchive,
            ICollection<ExternalModifiedFile> externalModifiedFilesToRemove, 
            IExternalFile originalOptionExternalFileOnController)
        {
            var deviceControllerExternalFiles = deviceController.ExternalFiles;
            
            // The original file on the controller is removed first, and the matching list entry is
            // removed next. HandleMovedExternalFile must run after both, because it adds its own
            // replacement entry to the same list.
            this.DeleteExternalFile(deviceControllerExternalFiles, rootArchiveFolder, originalOptionExternalFileOnController);
            RemoveOptionOriginalExternalFileFromController(optionOriginalFile, externalModifiedFilesToRemove);

            this.HandleMovedExternalFile(externalModifiedFilesToRemove, customFileArchive, objectStore,
                deviceController, rootArchiveFolder, controllerMovedFile, optionOriginalFile, externalModifiedFile);
        }

        /// <summary>
        /// Handles moved external file in R1
        /// First it maps the option original file path with the controller moved file, copies contents to correct path,
        /// replaces the external file path to correct one and deletes the moved file folder
        /// </summary>
        /// <param name="externalModifiedFilesToRemove"></param>
        /// <param name="customFileArchive"></param>
        /// <param name="objectStore"></param>
        /// <param name="deviceController"></param>
        /// <param name="rootArchiveFolder"></param>
        /// <param name="movedExternalModifiedFile"></param>
        /// <param name="optionOriginalFile"></param>
        /// <param name="externalModifiedFile"></param>
        public void HandleMovedExternalFile(ICollection<ExternalModifiedFile> externalModifiedFilesToRemove,
            IArchive customFileArchive,
            IObjectStore objectStore, IDeviceController deviceController,
            IArchiveFolder rootArchiveFolder,
            IExternalFile movedExternalModifiedFile,
            IExternalFile optionOriginalFile,
            ExternalModifiedFile externalModifiedFile)
        {
            var deviceControllerExternalFiles = deviceController.ExternalFiles;
            
            // The new file's archive path comes from the option original's action parameter and
            // not from where the moved file now lies.
            var destinationPath =
                TargetFileResolver.GetResolvedRelativeTargetFilePath(optionOriginalFile.Manifest.ActionParameter);

            // The archive file is fetched before the moved file is deleted below, because its
            // contents are still needed for the copy.
            var movedDestinationFileArchiveFile = this.externalFilesUtilitiesWrapper.GetArchiveFile(movedExternalModifiedFile);
            
            this.CopyArchiveFileFromMovedFile(objectStore, deviceController, destinationPath,
                movedDestinationFileArchiveFile);

            var newDestinationExternalFile = this.CopyMovedExternalFileToCorrectPath(movedExternalModifiedFile, objectStore, optionOriginalFile);
            // The new file is added before the moved one is deleted, so the controller always
            // keeps one of the two entries.
            deviceControllerExternalFiles.Add(newDestinationExternalFile);

            this.DeleteExternalFile(deviceControllerExternalFiles, rootArchiveFolder, movedExternalModifiedFile);

            //option to remove copies files with destination path R1, NEED to replace them here with new path for destination R1
            var newMovedExternalModifiedFile = CreateMovedExternalModifiedFile(externalModifiedFile,
                optionOriginalFile, customFileArchive, newDestinationExternalFile);
            UpdateExternalModifiedFilesToRemove(externalModifiedFile, externalModifiedFilesToRemove,
                newMovedExternalModifiedFile);
        }

        /// <summary>
        /// Deletes external file from controller and archive folder
        /// </summary>
        /// <param name="deviceControllerExternalFiles"></param>
        /// <param name="rootArchiveFolder"></param>
        /// <param name="deviceControllerFileToRemove"></param>
        public void DeleteExternalFile(IDomainObjectList<IExternalFile> deviceControllerExternalFiles,
            IArchiveFolder rootArchiveFolder, IExternalFile deviceControllerFileToRemove)
        {
            // The domain entry is removed even when no archive file exists; the file is deleted
            // only when it exists.
            deviceControllerExternalFiles.Remove(deviceControllerFileToRemove);
            var deviceControllerArchiveFileToDelete =
                rootArchiveFolder.GetFile(deviceControllerFileToRemove.ArchiveFolderPath);

            if (deviceControllerArchiveFileToDelete.Exists)
            {
                deviceControllerArchiveFileToDelete.Remove();
            }
        }

        /// <summary>
        /// Creates new moved external modified file based on original option external mofied file
        /// </summary>
        /// <param name="externalModifiedFile"></param>
        /// <param name="optionOriginalFile"></param>
        /// <param name="customFileArchive"></param>
        /// <param name="newDestinationExternalFile"></param>
        /// <returns></returns>
        private static ExternalModifiedFile CreateMovedExternalModifiedFile(
            ExternalModifiedFile externalModifiedFile, 
            IExternalFile optionOriginalFile, 
            IArchive customFileArchive, 
            IExternalFile newDestinationExternalFile)
        {
            // All settings are taken from the modified entry, but the path becomes the option
            // original's action parameter and the file becomes the new destination.
            var movedExternalModifiedFile = new ExternalModifiedFile(
                externalModifiedFile.ModificationType,
                externalModifiedFile.ExecutionTarget,
                optionOriginalFile.Manifest.ActionParameter,
                externalModifiedFile.IsHistoryAvailable,
                newDestinationExternalFile,
                customFileArchive,
                externalModifiedFile.UseHistory,
                externalModifiedFile.UseHistoryCanBeOverridden
            );

            return movedExternalModifiedFile;
        }

        /// <summary>
        /// Returns original option file based on name
        /// </summary>
        /// <param name="optionToRemove"></param>
        /// <param name="externalModifiedFile"></param>
        /// <returns></returns>
        private static IExternalFile GetOptionOriginalFile(IOptionDescription optionToRemove,
            ExternalModifiedFile externalModifiedFile)
        {
            return optionToRemove.ExternalFiles.FirstOrDefault(x =>
            {
                // The name is compared without case, and the archive path must contain "KRC\R1",
                // case ignored. The first match is returned, or null.
                var externalModifiedResultFileName = Path.GetFileName(externalModifiedFile.Path)?.ToUpperInvariant();
                var deviceContollerXArchiveFile = Path.GetFileName(x.ArchiveFolderPath)?.ToUpperInvariant();

                if (externalModifiedResultFileName == null ||
                    deviceContollerXArchiveFile == null)
                {
                    return false;
                }

                return externalModifiedResultFileName.Equals(deviceContollerXArchiveFile, StringComparison.CurrentCultureIgnoreCase) &&
                       x.ArchiveFolderPath.ToUpperInvariant().Contains("KRC\\R1");
            });
        }

        /// <summary>
        /// Removes original option external file that points to R1 from list of R1 paths that should be updated to path in custom file
        /// in R1 there are copies, only the file in custom file should be updated
        /// </summary>
        /// <param name="optionOriginalFile"></param>
        /// <param name="externalModifiedFilesToRemove"></param>
        private static void RemoveOptionOriginalExternalFileFromController(IExternalFile optionOriginalFile, ICollection<ExternalModifiedFile> externalModifiedFilesToRemove)
        {
            // First throws InvalidOperationException when no entry has the original's action
            // parameter, so callers must make sure such an entry is in the list.
            var externalModifiedFileToRemove = externalModifiedFilesToRemove.First(x => string.Equals(x.OptionExternalFile.Manifest.ActionParameter, optionOriginalFile.Manifest.ActionParameter, StringComparison.InvariantCultureIgnoreCase));
            externalModifiedFilesToRemove.Remove(externalModifiedFileToRemove);
        }

        /// <summary>
        /// Moved in R1 files should have two external modified files to update/remove, it removes the corrupt one and adds new one based on original
        /// </summary>
        /// <param name="externalModifiedFile"></param>
        /// <param name="externalModifiedFilesToRemove"></param>
        /// <param name="movedExternalModifiedFile"></param>
        private static void UpdateExternalModifiedFilesToRemove(ExternalModifiedFile externalModifiedFile,
            ICollection<ExternalModifiedFile> externalModifiedFilesToRemove,
            ExternalModifiedFile movedExternalModifiedFile)
        {
            // Remove returns false when the entry is missing, but the new entry is added anyway.
            externalModifiedFilesToRemove.Remove(externalModifiedFile);
            externalModifiedFilesToRemove.Add(movedExternalModifiedFile);
        }

        /// <summary>
        /// Copies archive file for new external file (that is moved from R1 to originalplace in custom folder)
        /// </summary>
        /// <param name="objectStore"></param>
        /// <param name="deviceController"></param>
        /// <param name="destinationPath"></param>
        /// <param name="controllerArchiveFile"></param>
        private void CopyArchiveFileFromMovedFile(IObjectStore objectStore,
            IDeviceController deviceController, string destinationPath, IArchiveFile controllerArchiveFile)
        {
            // The last argument is true, so an archive file already at the destination path is
            // overwritten.
            var newArchiveFile = this.externalFilesUtilitiesWrapper.CreateArchiveFile(objectStore, destinationPath, deviceController, true);

            this.externalFilesUtilitiesWrapper.CopyFiles(controllerArchiveFile, newArchiveFile);
        }

        /// <summary>
        /// Copies moved file, assigns original option file manifest action parameter to current destination
        /// </summary>
        /// <param name="controllerMovedFile"></param>
        /// <param name="objectStore"></param>
        /// <param name="originalOptionControllerFileToRemove"></param>
        /// <returns></returns>
        private IExternalFile CopyMovedExternalFileToCorrectPath(IExternalFile controllerMovedFile,
            IObjectStore objectStore,
            IExternalFile originalOptionControllerFileToRemove)
        {
            var movedExternalFile =
                objectStore.CreateDomainObject<IExternalFile>(controllerMovedFile.Name);

            // The manifest is cloned so the new file does not share it with the original. The as
            // cast gives null for a clone that is not an ExternalFileManifest, and the next
            // ActionParameter line then throws.
            movedExternalFile.Manifest = originalOptionControllerFileToRemove.Manifest.Clone() as ExternalFileManifest;
            movedExternalFile.DisplayName = controllerMovedFile.DisplayName;
            movedExternalFile.Manifest.ActionParameter = originalOptionControllerFileToRemove.Manifest.ActionParameter;
            // The new file takes the original option's archive path and only the display name of
            // the moved file; CopyExternalFileProperties runs last, so it can still change these
            // values.
            movedExternalFile.ArchiveFolderPath = originalOptionControllerFileToRemove.ArchiveFolderPath;

            this.externalFilesUtilitiesWrapper.CopyExternalFileProperties(objectStore, controllerMovedFile, movedExternalFile);

            return movedExternalFile;
        }
    }
}
