/*
 * Compares the FDT fieldbus configurations of two device controllers and builds a merge tree for
 * them. GetProjects opens both sides by copying each controller's FDT project file and VC folder
 * from its archive into a temp folder and loading them into a new FDT container; for the target, a
 * project already open in the tool is reused instead. ComputeChanges wraps each container's DTM
 * tree in a proxy and returns the root merge node's children as view models. SaveTargetProject
 * writes the connection data and copies the VC files back.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

using Syritia.Archive;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.FileComparing;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.ModelConnections;
using BelneVel.FieldbusMerge.ModelConnections.Common;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.FieldbusMerge.ViewModel;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

#endregion Using Directives

namespace BelneVel.FieldbusMerge
{
    public class FieldbusesConnectionsMerger
    {
        #region PrivateDataMembers

        /// <summary>
        /// These are names under the controller's external files root. The FDT folder holds the
        /// project file, and the VC folder holds the files read for connection information and
        /// copied back on save.
        /// </summary>
        private const string FdtToolName = "Fdt";
        private const string FdtToolProjectName = "Fdt.fdt";
        private const string VcToolName = "VC";
        private readonly DtmTreeBuilder dtmTreeBuilder;
        private readonly IDeviceController sourceController;
        private readonly IDeviceController targetController;

        #endregion PrivateDataMembers


        #region CTOR

        /// <summary>
        /// A null controller throws ArgumentNullException naming the parameter.
        /// </summary>
        public FieldbusesConnectionsMerger(IDeviceController target, IDeviceController source)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            this.targetController = target;
            this.sourceController = source;


            this.dtmTreeBuilder = new DtmTreeBuilder();
        }

        #endregion CTOR


        #region Properties

        /// <summary>
        /// Stays null until ComputeChanges runs. Each call replaces it with a new merger built from
        /// the controllers in that call's info, not the constructor's.
        /// </summary>
        public IFieldBusSignalMerger SignalMerger { get; private set; }

        #endregion Properties


        /// <summary>
        /// Expects an info from GetProjects with both projects loaded. The signal merger is created
        /// before the root node so the object initializer can hand it over. GetNodePartner is
        /// passed in so nodes can find their counterpart by system tag among this root's children.
        /// </summary>
        internal IList<FieldbusMergeNodeViewModel> ComputeChanges(FieldBusesProjectMergeConnectionsInfo projectMergeInfo,
                                                                        ISignalResourceProvider<ISignal> signalResourceProvider)
        {
            IList<FieldbusMergeNodeViewModel> result = new List<FieldbusMergeNodeViewModel>();
            var targetTreeRootNode = CreateDtmTreeProxyFromFdtProject(
                projectMergeInfo.TargetController,
                projectMergeInfo.TargetMergeProject);

            IDtmTreeNodeProxy sourceTreeRootNode = CreateDtmTreeProxyFromFdtProject(
                projectMergeInfo.SourceController,
                projectMergeInfo.SourceMergeProject);

            SignalMerger = new FieldBusSignalMerger(projectMergeInfo.SourceController, projectMergeInfo.TargetController);

            var rootFieldbusMergeConnectionsNode = new RootFieldbusMergeConnectionsNode(signalResourceProvider,
                                                                                        GetNodePartner,
                                                                                        targetTreeRootNode,
                                                                                        sourceTreeRootNode)
            {
                SignalMerger = SignalMerger
            };


            // Builds the full child hierarchy, but only the root's direct children are wrapped,
            // each as a parentless view model.
            rootFieldbusMergeConnectionsNode.InitializeChildrenList();
            foreach (IFieldbusMergeNode childNode in rootFieldbusMergeConnectionsNode.Children)
            {
                FieldbusMergeNodeViewModel child = new FieldbusMergeNodeViewModel(childNode, null);
                result.Add(child);
            }

            return result;
        }

        /// <summary>
        /// Opens both sides and reports which ones exist. No framework site gives None, no target
        /// project gives B_only, no source project gives A_only, and both give A_and_B, the only
        /// case that returns an info. The source is extracted and loaded even when the target turns
        /// out to be missing.
        /// </summary>
        internal FieldBusesProjectMergeConnectionsInfo GetProjects(out MergeChangeType changeType)
        {
            IFdtMediator2 fdtMediator = this.targetController.GetService<IFdtMediator2>();
            // The framework service must also be an ISite, since it supplies the storage handler
            // and hosts new FDT containers; otherwise nothing is opened.
            ISite site = this.targetController.GetService<ISyritiaComponentFramework>() as ISite;
            if (site != null)
            {
                IStorageHandler storageHandler = site.GetService(typeof(IStorageHandler)) as IStorageHandler;
                ProjectFolder pathToTargetProject;
                // pathToTargetProject stays null when the target project is already open, and that
                // later makes SaveTargetProject skip both of its steps.
                FieldbusMergeProject targetFdtInfo = this.ContainerForTarget(fdtMediator, site, storageHandler, out pathToTargetProject);
                FieldbusMergeProject sourceFdtInfo = this.ContainerForSource(fdtMediator, site, storageHandler);

                if (targetFdtInfo == null)
                {
                    changeType = MergeChangeType.B_only;
                    return null;
                }

                if (sourceFdtInfo == null)
                {
                    changeType = MergeChangeType.A_only;
                    return null;
                }

                changeType = MergeChangeType.A_and_B;
                return new FieldBusesProjectMergeConnectionsInfo(storageHandler,
                                                           this.targetController,
                                                           targetFdtInfo,
                                                           this.sourceController,
                                                           sourceFdtInfo,
                                                           pathToTargetProject);
            }

            changeType = MergeChangeType.None;
            return null;
        }

        /// <summary>
        /// Writes pending connection data first, then copies the extracted VC files over the
        /// archive's files of the same name. Returns false only when the target's VC folder is
        /// missing from the archive. A target reused from the open tool has no connection
        /// information and no path, so nothing is written and true is returned.
        /// </summary>
        internal bool SaveTargetProject(FieldBusesProjectMergeConnectionsInfo projectMergeInfo)
        {
            if (projectMergeInfo.TargetMergeProject.ProjectConnectionsInformation != null)
            {
                projectMergeInfo.TargetMergeProject.ProjectConnectionsInformation.WriteAll();
            }

            // copy VC files back to controller, overwrite files with same name
            if (projectMergeInfo.PathToTargetProject != null)
            {
                IArchiveFolder vcDirectory = GetRepository(targetController, VcToolName);
                if (!vcDirectory.Exists)
                {
                    return false;
                }

                // Only files already in the archive are overwritten, so extra files in the temp
                // folder are not added. Each archived file is expected in the extracted VC folder;
                // otherwise File.OpenRead throws FileNotFoundException.
                foreach (IArchiveFile file in vcDirectory.Files)
                {
                    file.Archive.BeginUpdate();

                    using (FileStream srcStream = File.OpenRead(Path.Combine(projectMergeInfo.PathToTargetProject.VcProjectDirectory.FullName, file.Name)))
                    using (Stream archiveStream = file.OpenWrite())
                    {
                        this.CopyStream(srcStream, archiveStream);
                    }

                    file.Archive.EndUpdate();
                }
            }
            return true;
        }

        /// <summary>
        /// Draws a random name under the system temp path, draws again while a directory of that
        /// name exists, then creates it. GetTempPath ends with a separator, so plain concatenation
        /// forms a valid path.
        /// </summary>
        private static DirectoryInfo CreateTempFolder()
        {
            string projectTempDirectory = Path.GetTempPath() + Path.GetRandomFileName();

            while (Directory.Exists(projectTempDirectory))
            {
                projectTempDirectory = Path.GetTempPath() + Path.GetRandomFileName();
            }

            return Directory.CreateDirectory(projectTempDirectory);
        }

        // Extract project files from controller to temp directory
        private static ProjectFolder ExtractProject(IDeviceController controller)
        {
            // The temp folder is created before the archive is checked. Returns null if the FDT
            // project file or the VC folder is missing, and the project file is copied before the
            // VC folder is checked.
            ProjectFolder result = new ProjectFolder(CreateTempFolder());

            IArchiveFile sourceFile = GetRepository(controller, FdtToolName).GetFile(FdtToolProjectName);
            if (!sourceFile.Exists)
            {
                return null;
            }

            sourceFile.Copy(new FileInfo(result.FdtProject), false, true);

            IArchiveFolder vcDirectory = GetRepository(controller, VcToolName);
            if (!vcDirectory.Exists)
            {
                return null;
            }

            vcDirectory.Copy(result.VcProjectDirectory, false, true);
            return result;
        }


        /// <summary>
        /// Resolves the controller's external files root in its root's custom file archive and, for
        /// a non-empty tool name, that tool's subfolder. The folder is returned whether or not it
        /// exists, so callers check Exists.
        /// </summary>
        private static IArchiveFolder GetRepository(Syritia.ObjectStore.DomainObjects.IDomainObject controller, string toolName)
        {
            string rootPath = AtomsServices.Commands.ExternalFilesUtilities.GetRootPath(controller);
            IArchiveFolder externalFilesRoot = controller.Root().CustomFileArchive.GetFolder(rootPath);
            if (!string.IsNullOrEmpty(toolName))
            {
                return externalFilesRoot.GetFolder(toolName);
            }

            return externalFilesRoot;
        }


        /// <summary>
        /// Always works on an extracted copy: the temp FDT project is loaded into a new container
        /// at Extended user level, and connection data comes from the temp VC folder. Returns null
        /// when the source has nothing to extract.
        /// </summary>
        private FieldbusMergeProject ContainerForSource(IFdtMediator2 fdtMediator, ISite site, IStorageHandler storageHandler)
        {
            var pathToSourceProject = ExtractProject(this.sourceController);
            if (pathToSourceProject == null)
            {
                return null;
            }

            ISyritiaFdtContainer sourceContainer = fdtMediator.CreateFdtContainer(UserLevel.Extended, site);

            sourceContainer.LoadProject(storageHandler.LoadProject(pathToSourceProject.FdtProject) as IProject);

            return new FieldbusMergeProject(sourceContainer,
                                            new ProjectConnectionsInformation(pathToSourceProject.VcProjectDirectory.FullName));
        }

        /// <summary>
        /// If the FDT tool already has a project open, the controller's own container is reused,
        /// nothing is extracted and the connection information is null. Otherwise the target is
        /// extracted like the source but loaded at Internal user level, and its folder is handed
        /// back for SaveTargetProject.
        /// </summary>
        private FieldbusMergeProject ContainerForTarget(IFdtMediator2 fdtMediator, ISite site, IStorageHandler storageHandler, out ProjectFolder pathToTargetProject)
        {
            ISyritiaFdtContainer targetContainer = null;
            pathToTargetProject = null;
            if (fdtMediator.IsProjectOpen == true)
            {
                targetContainer = this.targetController.GetService<ISyritiaFdtContainer>();
            }
            else
            {
                pathToTargetProject = ExtractProject(this.targetController);
                if (pathToTargetProject == null)
                {
                    return null;
                }

                targetContainer = fdtMediator.CreateFdtContainer(UserLevel.Internal, site);
                targetContainer.LoadProject(storageHandler.LoadProject(pathToTargetProject.FdtProject) as IProject);
            }

            return new FieldbusMergeProject(targetContainer, pathToTargetProject != null
                ? new ProjectConnectionsInformation(pathToTargetProject.VcProjectDirectory.FullName)
                : null);
        }

        /// <summary>
        /// Copies in 1024-byte chunks until Read returns 0, writing only the len bytes read each
        /// time. For example, a 2500-byte file is written as 1024, 1024 and 452 bytes.
        /// </summary>
        private void CopyStream(Stream src, Stream dest)
        {
            byte[] buf = new byte[1024];
            int len;

            while ((len = src.Read(buf, 0, buf.Length)) > 0)
            {
                dest.Write(buf, 0, len);
            }
        }


        /// <summary>
        /// Builds the DTM tree from the project's container and wraps it in a proxy that carries
        /// the project's connection information, which is null for a reused open target. Signal
        /// info for each DTM comes from FieldBusSignalMerger.GetSignalInfo for this controller,
        /// with selectors for SystemTag and ParentDtm.
        /// </summary>
        private IDtmTreeNodeProxy CreateDtmTreeProxyFromFdtProject(IDeviceController controller,
                                                                        FieldbusMergeProject fieldbusMergeProject)
        {
            IDtmTreeNode targetTreeRoot = this.dtmTreeBuilder.CreateDtmTreeFromFdtProject(controller, fieldbusMergeProject.SyritiaFdtContainer);
            IDtmTreeNodeProxy targetTreeRootNode = new DtmConnectionsTreeNodeProxy<ISignal>(
                fieldbusMergeProject.ProjectConnectionsInformation,
                dtm => FieldBusSignalMerger.GetSignalInfo(
                    controller,
                    dtm,
                    x => x.SystemTag,
                    x => x.ParentDtm,
                    false),
                targetTreeRoot);
            return targetTreeRootNode;
        }

        /// <summary>
        /// Searches depth-first, testing each node before its children, so the first match in that
        /// order wins if a system tag occurs more than once. The target flag picks which side's
        /// SystemTag is compared, ordinally and case-sensitively. Returns null when nothing
        /// matches.
        /// </summary>
        private IFieldbusMergeNode FindChildNode(IList<IFieldbusMergeNode> nodes, string systemTag, bool target)
        {
            foreach (IFieldbusMergeNode child in nodes)
            {
                if (target)
                {
                    if (string.Equals(child.Target.SystemTag, systemTag))
                    {
                        return child;
                    }
                }
                else
                {
                    if (string.Equals(child.Source.SystemTag, systemTag))
                    {
                        return child;
                    }
                }

                IFieldbusMergeNode found = this.FindChildNode(child.Children, systemTag, target);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Callback given to the root node. It finds a merge node by system tag on one side and
        /// returns the DTM proxy from the side picked by retrieveFromTarget. For example,
        /// searchIntarget true with retrieveFromTarget false maps a target system tag to the source
        /// DTM of the same merge node.
        /// </summary>
        private IDtmProxy GetNodePartner(RootFieldbusMergeConnectionsNode rootnode, string systemTag, bool searchIntarget, bool retrieveFromTarget)
        {
            var found = this.FindChildNode(rootnode.Children, systemTag, searchIntarget);
            if (found == null)
            {
                return null;
            }

            if (retrieveFromTarget)
            {
                return found.Target.DtmProxy;
            }
            else
            {
                return found.Source.DtmProxy;
            }
        }
    }

    /// <summary>
    /// Adds the two FieldbusMergeProject wrappers to the merge info. Both must be non-null, because
    /// their containers are read in the base constructor call and in the setters, which keep the
    /// base container properties in step when a project is replaced.
    /// </summary>
    class FieldBusesProjectMergeConnectionsInfo : FieldBusesProjectMergeInfo
    {
        private FieldbusMergeProject sourceMergeProject;
        private FieldbusMergeProject targetMergeProject;

        public FieldBusesProjectMergeConnectionsInfo(IStorageHandler storageHandler, IDeviceController targetController, FieldbusMergeProject targetMergeProject, IDeviceController sourceController, FieldbusMergeProject sourceMergeProject, ProjectFolder pathToTargetProject)
            : base(storageHandler, targetController, targetMergeProject.SyritiaFdtContainer, sourceController, sourceMergeProject.SyritiaFdtContainer, pathToTargetProject)
        {
            this.targetMergeProject = targetMergeProject;
            this.sourceMergeProject = sourceMergeProject;
        }

        public FieldbusMergeProject SourceMergeProject
        {
            get
            {
                return this.sourceMergeProject;
            }

            set
            {
                this.sourceMergeProject = value;
                this.SourceFdtContainer = value.SyritiaFdtContainer;
            }
        }

        public FieldbusMergeProject TargetMergeProject
        {
            get
            {
                return this.targetMergeProject;
            }

            set
            {
                this.targetMergeProject = value;
                this.TargetFdtContainer = value.SyritiaFdtContainer;
            }
        }
    }
}
