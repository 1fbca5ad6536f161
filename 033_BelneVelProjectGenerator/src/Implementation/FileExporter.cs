using System;
using System.IO;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;

namespace BelneVel.ProjectGenerator.Implementation
{
    /// <summary>
    /// Exports all files from the external files repositories to a given path
    /// </summary>
    internal class FileExporter
    {
        #region Constructors

        /// <summary>
        /// Resolves the atoms services and command provider once, so every export runs against the
        /// same cell and object store.
        /// </summary>
        public FileExporter(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException(nameof(serviceProvider));
            }

            atomsServices = serviceProvider.GetServiceSafe<IAtomsServices>();
            commandProvider = serviceProvider.GetServiceSafe<ICommandProvider>();
            fileSystemAccess = new FileSystemAccess();
        }

        #endregion

        #region methods

        /// <summary>
        /// Exports all files from the external files repository of a project in the given path
        /// </summary>
        /// <param name="projectPath">The path to the project</param>
        /// <param name="exportPath">The path to which all files are exported</param>
        public void ExportAllFiles(string projectPath, string exportPath)
        {
            // Only null or empty is rejected here; a path that does not exist is left to the open
            // command.
            if (string.IsNullOrEmpty(projectPath))
            {
                throw MessageHelper.CreateException(
                    ExceptionSource.ProjectGenerator,
                    ProjectVerifyErrorCode.InvalidProjectPath);
            }

            IOpenSolutionCommand openSolutionCommand = commandProvider.GetCommand<IOpenSolutionCommand>();
            openSolutionCommand.Execute(projectPath);

            // A default solution and one that failed to open are treated alike, and both stop
            // before anything is deleted or copied.
            if (openSolutionCommand.Solution == default || !openSolutionCommand.Solution.IsOpen)
            {
                throw MessageHelper.CreateException(
                    ExceptionSource.ProjectGenerator,
                    ProjectVerifyErrorCode.InvalidSolution);
            }

            // Any failure during export is logged with id 302 and rethrown as FilesNotExported, so
            // the original exception type is not passed on.
            try
            {
                ExportFilesFromCurrentSolution(exportPath);
            }
            catch (Exception e)
            {
                LogHelper.WriteError("### Failed to extract files from project! Reason {0}",
                    302, e.Message);

                throw MessageHelper.CreateException(ExceptionSource.System, ProjectVerifyErrorCode.FilesNotExported);
            }
            finally
            {
                // The solution opened by this method is always closed, on success and on failure.
                openSolutionCommand.Solution?.Close();
            }
        }

        /// <summary>
        /// Exports all files from the external files repository of an already opened project in the given path
        /// </summary>
        /// <param name="exportPath">The path to which all files are exported</param>
        public void ExportAllFiles(string exportPath)
        {
            // Works on whatever solution is already open and leaves it open.
            try
            {
                ExportFilesFromCurrentSolution(exportPath);
            }
            catch (Exception e)
            {
                LogHelper.WriteError("### Failed to extract files from project! Reason {0}", 
                    302, e.Message);

                throw MessageHelper.CreateException(ExceptionSource.System, ProjectVerifyErrorCode.FilesNotExported);
            }
        }

        /// <summary>
        /// Exports all files from the external files repository of the current opened project
        /// </summary>
        /// <param name="exportPath">The path to which all files are exported</param>
        public void ExportFilesFromCurrentSolution(string exportPath)
        {
            // The whole export folder is removed first, so files left from an earlier export never
            // mix with the new ones.
            fileSystemAccess.DeleteDirectoryFailSafe(exportPath, true);

            // With one controller, files go straight into exportPath; with two or more, each
            // controller gets a subfolder named after it, so that equal file names do not collide.
            bool multipleDcs = atomsServices.TheCell.DeviceControllers.Count > 1;

            foreach (IDeviceController dc in atomsServices.TheCell.DeviceControllers)
            {
                string exportPathLocal = exportPath;

                if (multipleDcs)
                {
                    exportPathLocal = Path.Combine(exportPath, dc.Name);
                }

                // Copies every file in the controller's external files repository into the target
                // folder.
                ExternalFilesUtilities.GetExternalFilesRepository(atomsServices.ObjectStore, dc)
                  .Copy(new DirectoryInfo(exportPathLocal), false, true);
            }

            LogHelper.WriteInfo("Successfully extracted files from project",
                301);
        }

        #endregion

        #region member

        private readonly IAtomsServices atomsServices;
        private readonly ICommandProvider commandProvider;
        private readonly IFileSystemAccess fileSystemAccess;

        #endregion
    }
}
