/*
 * Describes the layout of an extracted project in a temp folder and performs that extraction.
 * ProjectFolder derives its paths from the root directory: the FDT project file sits at the root,
 * and a VC subfolder holds VC.prj. ProjectHandler.ExtractProject creates a fresh temp folder and
 * copies the controller's stored FDT project into it, plus the VC tool folder if asked. It returns
 * null when a required source is missing.
 */
using System.IO;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;

namespace BelneVel.PartialProjectHandler.ImportWizard.Sim
{
    public class ProjectFolder
    {
        public ProjectFolder(DirectoryInfo directory)
        {
            Directory = directory;
        }

        public DirectoryInfo Directory { get; }
        public string FdtProject => Path.Combine(Directory.FullName, ProjectsHandler.FdtToolProjectName);

        public string VcProject => Path.Combine(VcProjectDirectory.FullName, "VC.prj");
        /// <summary>
        /// A new DirectoryInfo is made on each access; the folder itself is not created here.
        /// </summary>
        public DirectoryInfo VcProjectDirectory => new(Path.Combine(Directory.FullName, "VC"));
    }

    internal static class ProjectHandler
    {
        /// <summary>
        /// A null result leaves the already created temp folder behind. When extractVc is set, both
        /// the FDT project and the VC folder must exist for a result to be returned.
        /// </summary>
        public static ProjectFolder ExtractProject(IDeviceController controller, bool extractVc)
        {
            var projectDirectory = new ProjectFolder(CreateTempFolder());

            IArchiveFile archiveFile = GetRepository(controller, ProjectsHandler.FdtToolName).GetFile(ProjectsHandler.FdtToolProjectName);

            if (!archiveFile.Exists) {
                return null;
            }

            // Extract data
            archiveFile.Copy(new FileInfo(projectDirectory.FdtProject), false, true);

            if (extractVc) {
                IArchiveFolder vcFolder = GetRepository(controller, ProjectsHandler.VcToolName);

                if (!vcFolder.Exists) {
                    return null;
                }

                vcFolder.Copy(projectDirectory.VcProjectDirectory, false, true);
            }

            return projectDirectory;
        }

        /// <summary>
        /// Retries random names under the temp path until one is unused, then creates it.
        /// </summary>
        private static DirectoryInfo CreateTempFolder()
        {
            string path;
            do {
                path = Path.GetTempPath() + Path.GetRandomFileName();
            } while (Directory.Exists(path));

            return Directory.CreateDirectory(path);
        }

        /// <summary>
        /// A null or empty toolName returns the controller's root folder in the custom file archive
        /// itself.
        /// </summary>
        private static IArchiveFolder GetRepository(IDomainObject controller, string toolName)
        {
            var repository = controller.Root().CustomFileArchive.GetFolder(ExternalFilesUtilities.GetRootPath(controller));

            return !string.IsNullOrEmpty(toolName) ? repository.GetFolder(toolName) : repository;
        }
    }
}
