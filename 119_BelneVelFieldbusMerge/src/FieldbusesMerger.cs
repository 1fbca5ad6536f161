/*
 * Prepares and saves a fieldbus merge between a target and a source device controller. GetProjects
 * loads an FDT container for each side and reports which sides exist as a MergeChangeType. For the
 * target it reuses the open project; otherwise it extracts Fdt.fdt and the VC folder from the
 * controller's archive into a fresh temp folder. The source always comes from the archive.
 * ComputeChanges turns both containers into DTM tree proxies, pairs them into view-model nodes and
 * sets SignalMerger. SaveTargetProject writes the target back, and when the target was extracted
 * it also copies the saved file into the archive.
 */
using Syritia.Archive;
using Syritia.Components;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.ViewModel;
using BelneVel.Merge;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Commands;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Fdt.Mediator;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;

namespace BelneVel.FieldbusMerge
{
    public class FieldbusesMerger
    {
        private const string FdtToolName = "Fdt";
        private const string FdtToolProjectName = "Fdt.fdt";
        private const string VcToolName = "VC";

        /// <summary>
        /// One builder is shared, so both the target and the source trees in ComputeChanges are
        /// built by the same instance.
        /// </summary>
        private readonly DtmTreeBuilder dtmTreeBuilder;

        private readonly IDeviceController sourceController;

        private readonly IDeviceController targetController;

        public FieldbusesMerger(IDeviceController target, IDeviceController source)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            targetController = target;
            sourceController = source;
            dtmTreeBuilder = new DtmTreeBuilder();
        }

        /// <summary>
        /// Null until ComputeChanges runs; each call replaces it with a merger bound to that call's
        /// source and target controllers.
        /// </summary>
        public IFieldBusSignalMerger SignalMerger { get; private set; }

        /// <summary>
        /// Both trees are built before the merger is created, and the node builder receives that
        /// same merger instance that is exposed through SignalMerger.
        /// </summary>
        internal IList<FieldbusMergeNodeViewModel> ComputeChanges(FieldBusesProjectMergeInfo projectMergeInfo)
        {
            IDtmTreeNodeProxy targetDtmTreeNodeProxy =
                CreateDtmTreeProxyFromFdtProject(projectMergeInfo.TargetController, projectMergeInfo.TargetFdtContainer);
            IDtmTreeNodeProxy sourceDtmTreeNodeProxy =
                CreateDtmTreeProxyFromFdtProject(projectMergeInfo.SourceController, projectMergeInfo.SourceFdtContainer);

            SignalMerger = new FieldBusSignalMerger(projectMergeInfo.SourceController, projectMergeInfo.TargetController);
            FieldbusMergeNodesBuilder builder = new FieldbusMergeNodesBuilder(SignalMerger);

            return builder.GetNodes(targetDtmTreeNodeProxy, sourceDtmTreeNodeProxy);
        }

        /// <summary>
        /// Both containers are loaded before either is checked, so the source project is extracted
        /// even when the target has none. A missing target gives NewSpec, a missing source gives
        /// NewTarget, both present gives Full and no component site gives Unknown; every case
        /// except Full returns null.
        /// </summary>
        internal FieldBusesProjectMergeInfo GetProjects(out MergeChangeType changeType)
        {
            IFdtMediator2 fdtMediator = this.targetController.GetService<IFdtMediator2>();
            ISite site = this.targetController.GetService<ISyritiaComponentFramework>() as ISite;

            if (site != null)
            {
                IStorageHandler storageHandler = site.GetService(typeof(IStorageHandler)) as IStorageHandler;

                ProjectFolder pathToTargetProject;
                ISyritiaFdtContainer targetContainer = this.ContainerForTarget(fdtMediator, site, storageHandler, out pathToTargetProject);
                ISyritiaFdtContainer sourceContainer = this.ContainerForSource(fdtMediator, site, storageHandler);

                if (targetContainer == null)
                {
                    changeType = MergeChangeType.NewSpec;
                    return null;
                }

                if (sourceContainer == null)
                {
                    changeType = MergeChangeType.NewTarget;
                    return null;
                }

                changeType = MergeChangeType.Full;
                return new FieldBusesProjectMergeInfo(storageHandler, this.targetController, targetContainer, this.sourceController,
                    sourceContainer, pathToTargetProject);
            }

            changeType = MergeChangeType.Unknown;
            return null;
        }

        /// <summary>
        /// The container is saved first in every case. PathToTargetProject is set only when the
        /// target was extracted because no project was open, so only then is the temp file
        /// rewritten and pushed into the archive; false means the archive entry no longer exists,
        /// and the temp file has not been written then.
        /// </summary>
        internal bool SaveTargetProject(FieldBusesProjectMergeInfo projectMergeInfo)
        {
            projectMergeInfo.TargetFdtContainer.SaveProject();

            if (projectMergeInfo.PathToTargetProject != null)
            {
                IArchiveFile archiveFile =
                    GetRepository(this.targetController, FdtToolName).GetFile(FdtToolProjectName);

                if (!archiveFile.Exists)
                {
                    return false;
                }

                // Serializes the merged project into the temp Fdt.fdt so the bytes copied below
                // are the merged version.
                projectMergeInfo.StorageHandler.SaveProject(
                    projectMergeInfo.TargetFdtContainer.Project, 
                    projectMergeInfo.PathToTargetProject.FdtProject);

                // The streams are closed by the using blocks before EndUpdate runs on the owning
                // archive.
                archiveFile.Archive.BeginUpdate();
                using (FileStream fileStream = File.OpenRead(projectMergeInfo.PathToTargetProject.FdtProject))
                using (Stream archiveProjectStream = archiveFile.OpenWrite())
                {
                    CopyStream(fileStream, archiveProjectStream);
                }

                archiveFile.Archive.EndUpdate();
            }

            return true;
        }

        #region Steps

        /// <summary>
        /// Path.GetTempPath ends with a separator, so the concatenation names a child of the temp
        /// directory; a new random name is drawn until one does not exist.
        /// </summary>
        private static DirectoryInfo CreateTempFolder()
        {
            string tempPath = Path.GetTempPath() + Path.GetRandomFileName();
            while (Directory.Exists(tempPath))
            {
                tempPath = Path.GetTempPath() + Path.GetRandomFileName();
            }

            return Directory.CreateDirectory(tempPath);
        }

        /// <summary>
        /// Returns null when the Fdt.fdt entry is missing, or, with extractVc, when the VC folder
        /// is missing; the temp folder has already been created by then.
        /// </summary>
        private static ProjectFolder ExtractProject(IDeviceController controller, bool extractVc)
        {
            ProjectFolder folder = new ProjectFolder(CreateTempFolder());

            IArchiveFile fdtProject = GetRepository(controller, FdtToolName).GetFile(FdtToolProjectName);

            if (!fdtProject.Exists)
            {
                return null;
            }

            fdtProject.Copy(new FileInfo(folder.FdtProject), false, true);

            if (extractVc)
            {
                IArchiveFolder vcProjectFolder = GetRepository(controller, VcToolName);
                if (!vcProjectFolder.Exists)
                {
                    return null;
                }
                vcProjectFolder.Copy(folder.VcProjectDirectory, false, true);
            }

            return folder;
        }

        /// <summary>
        /// Tool folders sit under the controller's root path in the custom file archive of the
        /// controller's root object; a null or empty toolName returns that controller folder
        /// itself.
        /// </summary>
        private static IArchiveFolder GetRepository(IDomainObject controller, string toolName)
        {
            string rootPath = ExternalFilesUtilities.GetRootPath(controller);
            IArchiveFolder controllerFolder = controller.Root().CustomFileArchive.GetFolder(rootPath);

            if (!string.IsNullOrEmpty(toolName))
            {
                return controllerFolder.GetFolder(toolName);
            }

            return controllerFolder;
        }

        /// <summary>
        /// The source is read from the archive without the VC folder into a new Vendor-level
        /// container; null when the archive has no Fdt.fdt.
        /// </summary>
        private ISyritiaFdtContainer ContainerForSource(IFdtMediator2 fdtMediator, ISite site, IStorageHandler storageHandler)
        {
            ProjectFolder sourceProjectFolder = ExtractProject(sourceController, false);
            if (sourceProjectFolder != null)
            {
                ISyritiaFdtContainer sourceContainer = fdtMediator.CreateFdtContainer(UserLevel.Vendor, site);
                sourceContainer.LoadProject(storageHandler.LoadProject(sourceProjectFolder.FdtProject) as IProject);

                return sourceContainer;
            }

            return null;
        }

        /// <summary>
        /// With an FDT project open, the target container comes from the controller's services and
        /// pathToTargetProject stays null. Otherwise the project and the VC folder are extracted
        /// and loaded into a new container, and the extraction folder is passed out so
        /// SaveTargetProject can write back.
        /// </summary>
        private ISyritiaFdtContainer ContainerForTarget(IFdtMediator2 fdtMediator, ISite site, IStorageHandler storageHandler,
            out ProjectFolder pathToTargetProject)
        {
            ISyritiaFdtContainer targetContainer = null;
            pathToTargetProject = null;

            if (fdtMediator.IsProjectOpen)
            {
                targetContainer = this.targetController.GetService<ISyritiaFdtContainer>();
            }
            else
            {
                pathToTargetProject = ExtractProject(this.targetController, true);
                if (pathToTargetProject != null)
                {
                    targetContainer = fdtMediator.CreateFdtContainer(UserLevel.Vendor, site);
                    targetContainer.LoadProject(storageHandler.LoadProject(pathToTargetProject.FdtProject) as IProject);
                }
            }

            return targetContainer;
        }

        /// <summary>
        /// Copies in 1024-byte chunks until Read returns zero, writing only the count actually
        /// read; a 2500-byte stream gives writes of 1024, 1024 and 452.
        /// </summary>
        private void CopyStream(Stream src, Stream dest)
        {
            byte[] buffer = new byte[1024];
            while (true)
            {
                int count = src.Read(buffer, 0, buffer.Length);
                if (count <= 0)
                {
                    break;
                }

                dest.Write(buffer, 0, count);
            }
        }

        #endregion

        /// <summary>
        /// The proxy gets a callback that looks up a DTM's signal info on the controller captured
        /// here, using SystemTag and ParentDtm, so each tree resolves signals against its own
        /// controller.
        /// </summary>
        private IDtmTreeNodeProxy CreateDtmTreeProxyFromFdtProject(IDeviceController controller, ISyritiaFdtContainer fdtContainer)
        {
            var tree = dtmTreeBuilder.CreateDtmTreeFromFdtProject(controller, fdtContainer);
            return new DtmTreeNodeProxy(dtm => {

                return FieldBusSignalMerger.GetSignalInfo(controller, dtm, x => x.SystemTag, x  => x.ParentDtm, false);
            }, tree);
        }
    }
}
