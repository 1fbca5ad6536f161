/*
 * Copies the external files stored in a project, for each of its device controllers, into a target
 * folder. ExtractProject closes any open solution, copies the source project into a temporary
 * folder and opens that copy, so the original file is never opened. It then resolves the target
 * folder, optionally adds a project subfolder and per-controller subfolders, and copies each
 * controller's root folders and files from its external files repository. The finally block closes
 * the solution, disposes the object store and deletes the temporary folder, even when extraction
 * throws.
 */
using System;
using System.IO;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices.Commands;
using BelneVel.Atoms.Device;
using BelneVel.ProjectExtractor.Contracts;
using BelneVel.ProjectExtractor.Interfaces;
using BelneVel.ProjectExtractor.Properties;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectExtractor.Implementation
{
    public class Extractor : IExtractor
    {
        // Directory for temporary storage of the opened project. After the extraction the directory will be deleted
        private const string ProjectExtractTmpDirectory = "ProjectExtractorTmp";
        private readonly IAtomsServices atomsServices;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly ILogger logger;
        /// <summary>
        /// ExtractProject disposes this store in its finally block, which ties the store's lifetime
        /// to a single extraction.
        /// </summary>
        private readonly IObjectStore objectStore;

        public Extractor(IObjectStore objectStore, IFileSystemAccess fileSystemAccess, IAtomsServices atomsServices,
            ILogger logger)
        {
            this.objectStore = objectStore;
            this.fileSystemAccess = fileSystemAccess;
            this.atomsServices = atomsServices;
            this.logger = logger;
        }

        public ReturnCode ExtractProject(ProjectExtractorArguments projectExtractorArguments)
        {
            // set file ending for wv8 project
            FileTypes.Project = ".wvs";

            if (objectStore.Solution.IsOpen)
            {
                // dissolve the current solution if one is open
                objectStore.Solution.Close();
            }

            // copy the project to open it, to prevent changes in the original project
            string projectExtractorTmpProject = CreateTempProjectCopy(projectExtractorArguments.SourceProjectPath);

            try
            {
                // open new solution with the copied project
                objectStore.Solution.Open(projectExtractorTmpProject);

                // Resolved after the copy is open; an empty TargetDirectory gives the source
                // project's own folder.
                string targetDirectory = GetTargetDirectory(projectExtractorArguments);

                if (!projectExtractorArguments.DoNotCreateProjectDirectory)
                {
                    // From here on, targetDirectory points to the project subfolder, and all
                    // controller output goes below it.
                    targetDirectory = CreateProjectDirectory(projectExtractorArguments, targetDirectory);
                }

                logger.WriteInfo(string.Format(Resources.ExtractionDestination, targetDirectory));

                foreach (IDeviceController deviceController in atomsServices.TheCell.DeviceControllers)
                {
                    string deviceControllerTargetDirectory = targetDirectory;

                    // Example: with controllers A and B, files go to target\A and target\B even
                    // without the flag; with a single controller they go straight into target
                    // unless the flag is set.
                    if (projectExtractorArguments.CreateControllerDirectory || atomsServices.TheCell.DeviceControllers.Count > 1)
                    {
                        // The controller's DisplayName is used unchanged as the folder name.
                        deviceControllerTargetDirectory = Path.Combine(targetDirectory, deviceController.DisplayName);
                        fileSystemAccess.CreateDirectory(deviceControllerTargetDirectory);
                    }

                    var extractionDirectory = new DirectoryInfo(deviceControllerTargetDirectory);
                    ExtractControllerFiles(deviceController, extractionDirectory);
                    // The logged count comes from the controller's ExternalFiles collection, not
                    // from the number of items copied above.
                    LogExtractionInfo(deviceController);
                }
            }
            finally
            {
                // close the currently opened project. the file will still be locked in ObjectStore process
                objectStore?.Solution?.Close();

                // loosen lock on opened file
                if (objectStore != null)
                {
                    // Disposed after Close so the lock still held by the object store process is
                    // released before the temporary folder is deleted on the next step.
                    objectStore.Dispose();
                }

                // delete temporary directory
                fileSystemAccess.DeleteDirectory(GetProjectExtractorTempDirectory(), true);
            }

            // Success is reached only without an exception; any exception reaches the caller after
            // the cleanup above.
            return ReturnCode.Success;
        }

        /// <summary>
        /// Example: source C:\p\Line1.wvs with no target gives C:\p.
        /// </summary>
        private static string GetTargetDirectory(ProjectExtractorArguments projectExtractorArguments)
        {
            if (string.IsNullOrEmpty(projectExtractorArguments.TargetDirectory))
            {
                return new FileInfo(projectExtractorArguments.SourceProjectPath).Directory.FullName;
            }
            else
            {
                return projectExtractorArguments.TargetDirectory;
            }
        }

        /// <summary>
        /// Builds the target folder plus the project file name without extension. If
        /// ClearExistingDirectory is set and the folder exists, it is deleted recursively first;
        /// the folder is then created when absent, so without the flag an existing folder is reused
        /// as is.
        /// </summary>
        private string CreateProjectDirectory(ProjectExtractorArguments projectExtractorArguments,
            string targetDirectory)
        {
            string projectName = Path.GetFileNameWithoutExtension(projectExtractorArguments.SourceProjectPath);
            string projectDirectory = Path.Combine(targetDirectory, projectName);

            if (projectExtractorArguments.ClearExistingDirectory &&
                fileSystemAccess.DirectoryExists(projectDirectory))
            {
                fileSystemAccess.DeleteDirectory(projectDirectory, true);
            }

            if (!fileSystemAccess.DirectoryExists(projectDirectory))
            {
                fileSystemAccess.CreateDirectory(projectDirectory);
            }

            return projectDirectory;
        }

        /// <summary>
        /// Creates the temporary folder and then copies only the project file, keeping its name;
        /// for example, C:\p\Line1.wvs becomes ProjectExtractorTmp\Line1.wvs under the system
        /// temporary folder.
        /// </summary>
        private string CreateTempProjectCopy(string sourceProject)
        {
            string targetPath = GetProjectExtractorTempDirectory();
            string projectTmpCopyTarget = Path.Combine(targetPath, Path.GetFileName(sourceProject));

            fileSystemAccess.CreateDirectory(targetPath);
            fileSystemAccess.Copy(sourceProject, projectTmpCopyTarget);

            return projectTmpCopyTarget;
        }

        /// <summary>
        /// The same path is used to create the copy and to delete it in ExtractProject's finally
        /// block, so both must go through this method.
        /// </summary>
        private string GetProjectExtractorTempDirectory()
        {
            return Path.Combine(fileSystemAccess.GetTemporaryFolder(), ProjectExtractTmpDirectory);
        }

        /// <summary>
        /// Each root folder is copied to a folder of the same name below the extraction directory;
        /// root files land directly in the extraction directory.
        /// </summary>
        private void ExtractControllerFiles(IDeviceController deviceController, DirectoryInfo extractionDirectory)
        {
            // copy files and folders of the controller to the controller extraction directory
            foreach (var externalFilesRootFolder in GetRootFolders(deviceController))
            {
                var controllerFilesFolderTarget = new DirectoryInfo(Path.Combine(extractionDirectory.FullName, externalFilesRootFolder.Name));
                externalFilesRootFolder.Copy(controllerFilesFolderTarget, false, true);
            }

            foreach (var externalFilesRootFile in GetRootFiles(deviceController))
            {
                externalFilesRootFile.Copy(extractionDirectory, false, true);
            }
        }

        /// <summary>
        /// The "*" pattern asks the controller's external files repository for all root-level
        /// files; GetRootFolders does the same for folders.
        /// </summary>
        private IArchiveFile[] GetRootFiles(IDeviceController controller)
        {
            return ExternalFilesUtilities.GetExternalFilesRepository(objectStore, controller).GetFiles("*");
        }

        private IArchiveFolder[] GetRootFolders(IDeviceController controller)
        {
            return ExternalFilesUtilities.GetExternalFilesRepository(objectStore, controller).GetFolders("*");
        }

        private void LogExtractionInfo(IDeviceController deviceController)
        {
            int extractedFilesCount = deviceController.ExternalFiles.Count;
            if (extractedFilesCount > 0)
            {
                logger.WriteInfo(string.Format(Resources.ExtractedFiles, extractedFilesCount,
                    deviceController.DisplayName));
            }
            else
            {
                logger.WriteInfo(string.Format(Resources.NoFilesExtracted, deviceController.DisplayName));
            }
        }
    }
}
