/*
 * Decides whether a partial project file can be imported by looking for DTMs of unsupported kinds.
 * It opens the file into a new object store, takes the first device controller of the first cell,
 * and extracts that controller's stored FDT project into a temporary folder. That project is
 * loaded into a new FDT container. Each top-level DTM subtree is then searched depth-first for a
 * DTM whose ProgId appears in NotSupportProgIds. A controller with no stored FDT project counts as
 * supported.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.PartialProjectHandler.Shared;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;

namespace BelneVel.PartialProjectHandler.ImportWizard.Sim
{
    internal class PartialProjectValidator
    {
        private readonly IServiceProvider serviceProvider;

        public PartialProjectValidator(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// If any DTM anywhere in the partial project has one of these ProgIds, the project is
        /// reported as unsupported.
        /// </summary>
        private static readonly string[] NotSupportProgIds = {
            "Landalia_GsdDtm.GsdConfigDTM.1",
            "GenericDeviceNetDTM.DTMCore.1",
            "LandaliaEIPMasterDTM.DTMCore.1",
            "LandaliaGenericEDSDTM.DTMCore.1",
        };

        /// <summary>
        /// Throws InvalidOperationException when no object store can be created for the file. The
        /// container is closed on both the rejecting and the accepting path.
        /// </summary>
        public bool IsProjectSupported(string fileName)
        {
            IObjectStore objectStore = CreatePartialProjectObjectStore(fileName);
            if (objectStore is null) {
                throw new InvalidOperationException("could not create object store for partial project");
            }

            IDeviceController controller = objectStore.Solution.WorkingProject.GetFirstChild<BelneVel.Atoms.ICell>().
                DeviceControllers.FirstOrDefault();

            // The folder extracted here decides whether the check runs at all. It also supplies
            // the file loaded at the step after container creation, while CreateFdtContainer
            // extracts and loads its own copy.
            ProjectFolder projectDirectory = ProjectHandler.ExtractProject(controller, false);

            if (projectDirectory is not null) {
                IFdtMediator2 aFdtMediator2 = serviceProvider.GetService(typeof(IFdtMediator2)) as IFdtMediator2;
                IStorageHandler storageHandler = serviceProvider.GetService(typeof(IStorageHandler)) as IStorageHandler;
                ISyritiaFdtContainer syritiaFdtContainer = CreateFdtContainer(aFdtMediator2, serviceProvider as ISite, storageHandler, controller);

                syritiaFdtContainer.LoadProject(storageHandler.LoadProject(projectDirectory.FdtProject) as IProject);

                foreach (IDtmProxy dtmProxy in syritiaFdtContainer.Project.Children.OfType<IDtmProxy>()) {
                    // The IDtmProxy test limits ProgId matching to DTM nodes, and the first match
                    // anywhere in the subtree rejects the project.
                    IProjectNode notSupportedDtm = FindNode(dtmProxy, n => n is IDtmProxy && NotSupportProgIds.Contains(n.ProgId));
                    if (notSupportedDtm is not null) {
                        // The container is closed before returning early.
                        syritiaFdtContainer.CloseProject();
                        return false;
                    }
                }

                syritiaFdtContainer.CloseProject();
            }

            return true;
        }

        /// <summary>
        /// Tries random names under the temp path until it finds one that does not exist, then
        /// creates that folder.
        /// </summary>
        private static DirectoryInfo CreateTempFolder()
        {
            string directoryName;
            do {
                directoryName = $"{Path.GetTempPath()}{Path.GetRandomFileName()}";
            } while (Directory.Exists(directoryName));

            return Directory.CreateDirectory(directoryName);
        }

        /// <summary>
        /// Copies the controller's stored FDT project file into a new temp folder. When extractVC
        /// is set, it also copies the VC tool folder into the VC subfolder. Returns null if either
        /// source is missing, and the created temp folder is left in place.
        /// </summary>
        private static ProjectFolder ExtractProject(IDeviceController controller, bool extractVC)
        {
            var projectDirectory = new ProjectFolder(CreateTempFolder());

            IArchiveFile archiveFile = GetRepository(controller, ProjectsHandler.FdtToolName).GetFile(ProjectsHandler.FdtToolProjectName);

            if (!archiveFile.Exists) {
                return null;
            }

            // Extract data
            archiveFile.Copy(new FileInfo(projectDirectory.FdtProject), false, true);

            if (extractVC) {
                IArchiveFolder vcFolder = GetRepository(controller, ProjectsHandler.VcToolName);

                if (!vcFolder.Exists) {
                    return null;
                }

                vcFolder.Copy(projectDirectory.VcProjectDirectory, false, true);
            }

            return projectDirectory;
        }

        /// <summary>
        /// Pre-order depth-first search: the node itself is tested before its children, and the
        /// first match is returned, or null if there is none.
        /// </summary>
        private static IProjectNode FindNode(IProjectNode node, Predicate<IProjectNode> predicate)
        {
            if (predicate(node)) {
                return node;
            }

            foreach (IProjectNode childNode in node.Children) {
                IProjectNode foundNode = FindNode(childNode, predicate);
                if (foundNode is not null) {
                    return foundNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the controller's folder in the root's custom file archive. A null or empty
        /// toolName returns that folder itself rather than a tool subfolder.
        /// </summary>
        private static IArchiveFolder GetRepository(IDomainObject controller, string toolName)
        {
            IArchiveFolder repository = controller.Root().CustomFileArchive.GetFolder(
                ExternalFilesUtilities.GetRootPath(controller));

            return !string.IsNullOrEmpty(toolName) ? repository.GetFolder(toolName) : repository;
        }

        /// <summary>
        /// Creates the container at Manager user level with the given site and loads the extracted
        /// FDT project into it. Returns null when the controller has no stored FDT project.
        /// </summary>
        private ISyritiaFdtContainer CreateFdtContainer(IFdtMediator2 fdtMediator, ISite site, IStorageHandler storageHandler,
            IDeviceController sourceController)
        {
            ProjectFolder projectFolder = ExtractProject(sourceController, false);

            if (projectFolder is not null) {
                ISyritiaFdtContainer syritiaFdtContainer = fdtMediator.CreateFdtContainer(UserLevel.Manager, site);
                syritiaFdtContainer.LoadProject(storageHandler.LoadProject(projectFolder.FdtProject) as IProject);
                return syritiaFdtContainer;
            }

            return null;
        }

        /// <summary>
        /// Returns null when there is no object store manager or it creates no store. The main
        /// store's project extension is copied onto the new store before PartialProjectOpener opens
        /// the file, and the store the opener returns is passed back.
        /// </summary>
        private IObjectStore CreatePartialProjectObjectStore(string fileName)
        {
            var import = new PartialProjectOpener(serviceProvider);
            IObjectStoreManager objectStoreManager = serviceProvider.GetService(typeof(IObjectStoreManager)) as IObjectStoreManager;
            IObjectStore newObjectStore = objectStoreManager?.Create();
            if (newObjectStore is not null) {
                IObjectStore mainObjectStore = serviceProvider.GetService(typeof(IObjectStore)) as IObjectStore;
                newObjectStore.Configuration.ProjectExtension = mainObjectStore?.Configuration.ProjectExtension;

                newObjectStore = import.OpenWorkingProjectFile(newObjectStore, fileName);
                return newObjectStore;
            }

            return null;
        }
    }
}
