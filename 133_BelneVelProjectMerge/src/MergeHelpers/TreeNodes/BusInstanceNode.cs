namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;

    using Syritia.Archive;
    using Syritia.ObjectStore;

    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.ProjectMerge.Properties;

    using ISyritiaFdtContainer = Syritia.Fdt.Container.ISyritiaFdtContainer;
    using IDtmProxy = Syritia.Fdt.Container.IDtmProxy;
    using IFdtMediator = Syritia.Fdt.Mediator.IFdtMediator2;
    using IProjectNode = Syritia.Fdt.Container.IProjectNode;

    /// <summary>
    /// Provides a merge node for a single FDT instance.
    /// </summary>
    internal class BusInstanceNode : ControllerExternalToolMergeNode
    {
        /// <summary>
        /// The pseudo tool name used to retrieve the FDT tool configuration from KRC. 
        /// </summary>
        private const string BusConfigToolName = "Fdt";

        /// <summary>
        /// Contains a part of the names of intelligent controller extensions for external safety communication. 
        /// This is required to be merged in cubic case for instance names which differ only by the configured relation ID. 
        /// </summary>
        private const string extensionBusIdentifier = "SYS-X44";

        /// <summary>
        /// The cached original name of this node's bus instance.
        /// </summary>
        private readonly string originalName;

        /// <summary>
        /// The bus instance in the offline object store or null if the instance is only available online.
        /// </summary>
        private readonly IDtmProxy offlineInstance;

        /// <summary>
        /// The bus instance in the online object store or null if the instance is only available offline.
        /// </summary>
        private readonly IDtmProxy onlineInstance;

        /// <summary>
        /// Initializes a new instance of the <see cref="BusInstanceNode"/> class.
        /// </summary>
        /// <param name="parentNode">
        /// The parent merge tree node
        /// </param>
        /// <param name="mergeManager">
        /// The project merge manager instance.
        /// </param>
        /// <param name="icon">
        /// The bus controller icon.
        /// </param>
        /// <param name="offlineInstance">
        /// The bus instance in the offline object store or <c>null</c> if the instance is only available online.
        /// </param>
        /// <param name="onlineInstance">
        /// The bus instance in the online object store or <c>null</c> if the instance is only available offline.
        /// </param>
        public BusInstanceNode(
            MergeTreeBaseNode parentNode,
            ProjectMergeManager mergeManager,
            Icon icon,
            IDtmProxy offlineInstance,
            IDtmProxy onlineInstance)
            : base(parentNode, mergeManager, offlineInstance?.OriginalName ?? onlineInstance.OriginalName, icon, new[] { BusConfigToolName })
        {
            // The name is resolved the same way as the base constructor's display name, so at
            // least one of the two instances must be non-null, or a NullReferenceException is
            // thrown.
            originalName = offlineInstance?.OriginalName ?? onlineInstance.OriginalName;
            this.offlineInstance = offlineInstance;
            this.onlineInstance = onlineInstance;
        }

        /// <inheritdoc/>
        public override void MergeOnlineValue()
        {
            // retrieve FDT container
            var syritiaFdtContainer = MergeManager.ServiceProvider.GetServiceSafe<ISyritiaFdtContainer>();
            var fdtMediator = MergeManager.ServiceProvider.GetServiceSafe<IFdtMediator>();

            // load project data
            var command = new GetRepositoryForToolCommand(MergeManager.OfflineObjectStore) { ToolName = BusConfigToolName, DeviceController = MergeManager.OfflineController };
            command.Execute();
            var pseudoFile = command.Repository?.GetFile("Fdt.fdt");

            // project data has to be stored as file and loaded that way as FDT is based on .Net framework
            var tempPseudoFile = new FileInfo(Path.GetTempFileName());
            // The flag records whether a stored FDT project existed. If it did not, a new empty
            // project is created and the online instance is added to it.
            var hasProjectData = false;

            if (pseudoFile != null && pseudoFile.Exists)
            {
                hasProjectData = true;
                // The FDT mediator opens projects only by path, so the archive file is copied to a
                // temporary file on disk first.
                pseudoFile.Copy(tempPseudoFile, false, true);
            }

            // The finally block always closes the FDT project and deletes the temp file, even if
            // opening, saving or merging the domain objects fails. GetBusInstanceList throws if a
            // project is still open.
            try
            {
                // load FDT project (if there is any)
                if (hasProjectData)
                {
                    fdtMediator.OpenProject(tempPseudoFile.FullName);
                }
                else
                {
                    // create an new FDT project if there isn't an existing one
                    fdtMediator.NewProject();
                }

                // now merge the instances
                if (syritiaFdtContainer.Project != null)
                {
                    // remove instance from FDT project
                    var project = syritiaFdtContainer.Project;
                    var children = project.Children;
                    IProjectNode instance = null;

                    // The loop does not stop at the first match, so if several children share the
                    // original name, only the last one is removed.
                    foreach (var child in children)
                    {
                        if (child.OriginalName == this.originalName)
                        {
                            instance = child;
                        }
                    }

                    if (instance != null)
                    {
                        // The old instance is removed before the online one is added, so the
                        // project never holds two instances with the same original name.
                        project.Remove(instance, true, true);
                    }

                    // add instance to project
                    if (this.onlineInstance != null)
                    {
                        syritiaFdtContainer.Project.Add(this.onlineInstance, false);
                    }

                    // save project
                    if (pseudoFile != null)
                    {
                        using (var stream = pseudoFile.OpenWrite())
                        {
                            // Writing goes through pseudoFile, which is null when the controller
                            // has no repository for the tool, while the temp file is used only
                            // for reading.
                            fdtMediator.SaveProject(stream);
                        }
                    }
                }

                // merge domain objects of bus
                this.MergeBusDomainObjects();
            }
            finally
            {
                fdtMediator.CloseProject();
                tempPseudoFile.Delete();
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            this.onlineInstance?.Dispose();
            this.offlineInstance?.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Filters FDT instances for bus instances. Other tools are possible also, which would result in a different
        /// tree structure which is not supported yet.
        /// </summary>
        /// <param name="mergeManager">
        /// The project merge manager.
        /// </param>
        /// <param name="parent">
        /// The parent merge tree node
        /// </param>
        /// <returns>
        /// The bus instance nodes.
        /// </returns>
        internal static IEnumerable<BusInstanceNode> CreateBusInstanceNodes(
            ProjectMergeManager mergeManager,
            MergeTreeBaseNode parent)
        {
            var offlineList = GetBusInstanceList(mergeManager, mergeManager.OfflineObjectStore, mergeManager.OfflineController);
            var onlineList = GetBusInstanceList(mergeManager, mergeManager.OnlineObjectStore, mergeManager.OnlineController);
            var busInstanceNodes = new List<BusInstanceNode>();

            foreach (var offlineProxy in offlineList)
            {
                // SingleOrDefault throws if two online instances share a name. Matching by exact
                // name is tried first.
                var onlineProxy = onlineList.SingleOrDefault(p => p.OriginalName == offlineProxy.OriginalName);

                // if the intelligent controller extensions for external safety communication are configured with different relation IDs this does not change their instance names.
                // So try another time to find a matching instance if the instance name contains the specific identifier. 
                if (onlineProxy == null && offlineProxy.OriginalName.Contains(extensionBusIdentifier))
                {
                    // The fallback pairs the offline instance with the one online instance whose
                    // name contains the identifier. If several online names contain it,
                    // SingleOrDefault throws.
                    onlineProxy = onlineList.SingleOrDefault(p => p.OriginalName.Contains(extensionBusIdentifier));
                }

                busInstanceNodes.Add(new BusInstanceNode(parent, mergeManager, Resources.MergeNodeIOConfigIcon, offlineProxy, onlineProxy));

                if (onlineProxy != null)
                {
                    // A matched online proxy is removed from the list, so whatever is left
                    // afterwards is online-only and gets its own node.
                    onlineList.Remove(onlineProxy);
                }
            }

            // Instances that exist only online get a node with a null offline side.
            busInstanceNodes.AddRange(onlineList.Select(onlineProxy => new BusInstanceNode(parent, mergeManager, Resources.MergeNodeIOConfigIcon, null, onlineProxy)));

            return busInstanceNodes;
        }

        /// <inheritdoc/>
        protected override void ComputeOnlineOfflineValues()
        {
            base.ComputeOnlineOfflineValues();

            if (this.onlineInstance == null)
            {
                // A value of zero marks the missing side. OnlineValueAvailable and
                // OfflineValueAvailable are derived from the instance references, not from these
                // values.
                this.OnlineValue = 0; // nothing available for the online value in this case. So be it.
            }

            if (this.offlineInstance == null)
            {
                this.OfflineValue = 0; // nothing available for the offline value in this case. So be it.
            }

            this.OnlineValueAvailable = this.onlineInstance != null;
            this.OfflineValueAvailable = this.offlineInstance != null;

            this.OnlineValueDisplayText = this.OnlineValueAvailable ? this.onlineInstance.Name : Resources.MergeNoValueAvailable;
            this.OfflineValueDisplayText = this.OfflineValueAvailable ? this.offlineInstance.Name : Resources.MergeNoValueAvailable;
        }

        /// <summary>
        /// Reads the bus instances from the FDT project stored for the given controller.
        /// </summary>
        /// <param name="mergeManager">
        /// The project merge manager.
        /// </param>
        /// <param name="objectStore">
        /// The object store to use.
        /// </param>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <returns>
        /// A list containing the bus instances.
        /// </returns>
        private static IList<IDtmProxy> GetBusInstanceList(ProjectMergeManager mergeManager, IObjectStore objectStore, IDeviceController deviceController)
        {
            var instances = new List<IDtmProxy>();
            var syritiaFdtContainer = mergeManager.ServiceProvider.GetServiceSafe<ISyritiaFdtContainer>();
            var fdtMediator = mergeManager.ServiceProvider.GetServiceSafe<IFdtMediator>();
            var command = new GetRepositoryForToolCommand(objectStore) { ToolName = BusConfigToolName, DeviceController = deviceController };
            command.Execute();
            var file = command.Repository?.GetFile("Fdt.fdt");

            if (file == null || !file.Exists)
            {
                return instances;
            }

            // The FDT container holds a single open project, so reads are serialized, and an
            // already-open project is treated as an error rather than being closed.
            lock (syritiaFdtContainer)
            {
                if (fdtMediator.IsProjectOpen)
                {
                    throw new InvalidOperationException("A FDT project is already opened!");
                }

                var tempfile = new FileInfo(Path.GetTempFileName());
                file.Copy(tempfile, false, true);

                try
                {
                    try
                    {
                        bool opened = true;

                        // OpenProject and CloseProject are marshalled through
                        // TheApplication.Synchronize, while the project's children are read on the
                        // calling thread.
                        TheApplication.Synchronize<string>(
                            x =>
                            {
                                opened = fdtMediator.OpenProject(x);
                            },
                            tempfile.FullName);

                        if (opened)
                        {
                            if (syritiaFdtContainer.Project != null)
                            {
                                // Children are cast to IDtmProxy, so a child of any other type
                                // throws InvalidCastException.
                                instances.AddRange(syritiaFdtContainer.Project.Children.Cast<IDtmProxy>());
                            }
                        }
                    }
                    finally
                    {
                        TheApplication.Synchronize(
                        () =>
                        {
                            fdtMediator.CloseProject();
                        });
                    }
                }
                finally
                {
                    tempfile.Delete();
                }
            }

            return instances;
        }

        /// <summary>
        /// Merges the domain objects contained in the bus.
        /// </summary>
        private void MergeBusDomainObjects()
        {
            // only valid if instance is a bus
            if (this.onlineInstance == null
          || this.onlineInstance.DtmType != Syritia.Fdt.Container.DtmType.Bus
          || this.onlineInstance.BusCategories == null
          || this.onlineInstance.BusCategories.Count != 1)
            {
                return;
            }

            ControllerComponentsMerger merger = new ControllerComponentsMerger(
                this.onlineInstance.OriginalName,
                this.onlineInstance.BusCategories[0].BusCategoryValue,
                this.MergeManager.OnlineController,
                this.MergeManager.OnlineObjectStore,
                this.MergeManager.OfflineController,
                this.MergeManager.OfflineObjectStore);

            merger.Merge();
        }
    }
}
