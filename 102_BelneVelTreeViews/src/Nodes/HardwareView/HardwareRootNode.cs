namespace BelneVel.TreeViews.Nodes.HardwareView
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.ObjectStoreUI.StructureProvider;
    using Syritia.UIFramework;
    using global::BelneVel.Atoms;
    using global::BelneVel.AtomsServices;
    using global::BelneVel.AtomsServices.Commands;
    using global::BelneVel.AtomsServices.Commands.Implementation;
    using global::BelneVel.AtomsServices.DeviceControllerServices;
    using global::BelneVel.AtomsServices.ExtensionMethods;
    using global::BelneVel.AtomsServices.Interfaces.CellServices;
    using global::BelneVel.AtomsServicesInterfaces;
    using global::BelneVel.Atoms.Device;
    using global::BelneVel.Atoms.Kinematic;
    using global::BelneVel.Atoms.PhysicalObject;
    using global::BelneVel.AFApplicationCore;
    using global::BelneVel.MadaConfiguration.Interfaces;
    using global::BelneVel.TreeViews.EditCommands;
    using global::BelneVel.TreeViews.ToolMediator;
    using Syritia.Fdt.Container;
    using global::BelneVel.Atoms.KinematicMachine;
    using global::BelneVel.MadaConfiguration.KrcTypes;
    using global::BelneVel.Contracts.DeviceInfoService;
    using global::BelneVel.TreeViews.StructureProviders;

    /// <summary>
    /// Node for the root of the HardwareView.
    /// </summary>
    internal class HardwareRootNode : LandaliaTreeBaseRootNode
    {
        /// <summary>
        /// The sync object.
        /// </summary>
        private readonly object syncObj;

        /// <summary>
        /// The CellServices object that is used to refresh the cell
        /// controller list with online loaded controllers.
        /// </summary>
        private ICellServices cellServices;

        /// <summary>
        /// Backup for property DeviceControllers.
        /// </summary>
        private IDomainObjectList<IDeviceController> deviceControllers;

        /// <summary>
        /// Indicates wheter a query for all not loaded cell controllers is
        /// running or not.
        /// </summary>
        private bool isQueryingNotLoaded;

        /// <summary>
        /// Function used to filter objects for the OnObjectStoreChanged method.
        /// </summary>
        private readonly Func<IDomainObject, bool> objectStoreChangedFilterFunction =
            x => x is IRoboTeam || x is IRobotsNetwork;

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareRootNode"/> 
        /// class.
        /// </summary>
        /// <param name="structureProvider">The structure provider object.</param>
        /// <param name="project">The project for the root node.</param>
        public HardwareRootNode(IStructureProvider structureProvider, Syritia.ObjectStore.Model.IProject project)
            : base(structureProvider, project)
        {
            // Guards isQueryingNotLoaded, which is read and written both on the UI thread and in
            // the async callback of BeginGetOnlineControllers.
            this.syncObj = new object();
            this.isQueryingNotLoaded = false;
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>Text to be shown in the tree view and to be edited.</value>
        public override string DisplayName
        {
            get
            {
                // Without a cell the node shows only the view name; with one it shows "CellName:
                // ViewName" in the current UI culture.
                return this.Cell == null
                    ? Resources.HardwareViewName
                    : string.Format(
                        System.Globalization.CultureInfo.CurrentUICulture,
                        "{0}: {1}",
                        DefaultNameAttribute.GetValue(this.Cell, System.Globalization.CultureInfo.CurrentUICulture),
                        Resources.HardwareViewName);
            }

            set
            {
                // The typed name goes to the base; the getter never reads it back, so the shown
                // text still comes from the cell's default name.
                base.DisplayName = value;
                if (this.Cell != null)
                {
                    // Flags the cell as renamed by the user, so an edit made in this node is
                    // recorded on the cell as well.
                    this.Cell.SetIsRenamedByUserFlag(true);
                }
            }
        }

        /// <summary>
        /// Gets the text to be shown when the mouse hovers over the node.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get { return Resources.HardwareRootNodeToolTip; }
        }

        /// <summary>
        /// Gets the controller node list of links without parent.
        /// </summary>
        /// <value>A list of links without a common parent.</value>
        internal UnassignedActiveDevicesNode UnassignedActiveDevicesNode { get; private set; }

        /// <summary>
        /// Gets the list of controllers from the current cell.
        /// </summary>
        /// <value>A list with all controllers.</value>
        protected IDomainObjectList<IDeviceController> DeviceControllers
        {
            get
            {
                // Loaded lazily and cached until Clean resets it, so the handler attached in
                // AnnounceCell and the one removed on unassign act on the same list instance.
                if (this.deviceControllers == null && this.Cell != null)
                {
                    this.deviceControllers = this.Cell.DeviceControllers;
                }

                return this.deviceControllers;
            }
        }

        /// <summary>
        /// Adds the dragged data object to this node.
        /// </summary>
        /// <param name="dataObject">Dragged data object.</param>
        /// <param name="index">The index where the data object will be 
        /// inserted. </param>
        public override void Add(IDataObject dataObject, int index)
        {
            // Add handles three kinds of drop in turn: online device info, kinematic machine
            // reference, then clipboard drop data. The first one that yields an object wins.
            if (!this.CanAdd(dataObject, index))
            {
                return;
            }

            object addedObject = this.AddFullDeviceInfo(dataObject);

            if (addedObject == null)
            {
                addedObject = this.AddKinematicMachineReference(dataObject);
            }

            if (addedObject == null)
            {
                var dropData = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

                if (dropData != null)
                {
                    // A drop at the very end would land after the unassigned devices node, which
                    // UpdateInnerList keeps last; stepping back one index keeps it last.
                    if (index == this.Count)
                    {
                        index--;
                    }

                    foreach (ObjectDescriptor objectDescriptor in dropData)
                    {
                        var controller = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDeviceController;

                        if (controller != null)
                        {
                            // A catalog controller is copied into the cell. A controller already
                            // in the project is taken out of its team or network instead, so that
                            // it sits directly under this root.
                            if (this.Provider.ObjectStore.DomainObjectManager.IsCatalogObject(controller))
                            {
                                AddDeviceControllerToCellCommand command = new AddDeviceControllerToCellCommand(this.Provider.ObjectStore);
                                command.OriginalDeviceController = controller;
                                command.ParentCell = this.Cell;
                                command.Index = index;

                                try
                                {
                                    command.Execute();
                                    addedObject = command.DeviceController;
                                }
                                catch (TooManyControllersException ex)
                                {
                                    // Only the one-per-cell case is reported. Other
                                    // TooManyControllersException reasons are swallowed, and
                                    // nothing is selected.
                                    if (ex.Reason == TooManyControllersException.ExceptionReason.OnlyOnePerCellAllowed)
                                    {
                                        this.Provider.Logger.AddWarning("WarningOnlyOneControllerAllowed");
                                    }
                                }
                            }
                            else
                            {
                                RemoveControllerFromTeamCommand command = new RemoveControllerFromTeamCommand(this.Provider.ObjectStore);
                                command.DeviceController = controller;

                                command.Execute();

                                if (command.Success)
                                {
                                    // The controller moves out of a network node, so the whole
                                    // tree is rebuilt to show it at root level.
                                    this.RefreshNode(true);
                                }
                            }
                        }
                        else
                        {
                            var activeDevice = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IActiveDevice;

                            if (activeDevice != null)
                            {
                                var command = new AddPhysicalObjectToCellCommand(
                                    this.Provider.ObjectStore,
                                    activeDevice,
                                    null,
                                    Frame.Zero,
                                    this.Cell);

                                command.Execute();

                                addedObject = command.PhysicalObject;
                            }
                        }
                    }
                }
            }

            if (addedObject != null)
            {
                // Selects what was just dropped. If every drop path returned null, the selection
                // is left unchanged.
                this.Provider.UIFramework.SelectedObject = new SelectionObject(addedObject);
            }
        }

        /// <summary>
        /// Adds a kinematic reference.
        /// </summary>
        /// <param name="dataObject">The data object that was dropped.</param>
        /// <returns>The kinematic machine that was added.</returns>
        private object AddKinematicMachineReference(IDataObject dataObject)
        {
            IKinematicMachineReference kinematicMachineReference = this.GetObjectFromDataObject<IKinematicMachineReference>(dataObject, "BelneVel.KinematicMachineReference");

            if (kinematicMachineReference == null)
            {
                return null;
            }

            // Prefers the default KR C4 / KSS 8.3 variant. When none matches, it falls back to the
            // first variant; First throws if the reference has no variants.
            IKinematicMachine kinematicMachine =
                    (kinematicMachineReference.GetVariant(
                        ControllerGenerationType.KR_C4,
                        ControllerFirmwareType.KSS,
                        "8.3",
                        SupplyVoltage.NotSet,
                        KinematicMachineSelectionMode.DefaultOnly)
                 ?? kinematicMachineReference.Variants.First()).CreateKinematicMachine(this.Provider.ObjectStore, kinematicMachineReference.DisplayName);

            AddPhysicalObjectToCellCommand command = new AddPhysicalObjectToCellCommand(this.Provider.ObjectStore, kinematicMachine, null, Frame.Zero, this.Cell);

            command.Execute();

            return command.PhysicalObject;
        }

        /// <summary>
        /// Adds an online controller to the cell.
        /// </summary>
        /// <param name="dataObject">The data object which contains the
        /// online controller information.</param>
        /// <returns>The device controller that was added.</returns>
        private object AddFullDeviceInfo(IDataObject dataObject)
        {
            FullDeviceInfo fullDeviceInfo = this.GetObjectFromDataObject<FullDeviceInfo>(dataObject, "BelneVel.DeviceInfo");

            if (fullDeviceInfo == null)
            {
                return null;
            }

            AddOnlineDeviceControllerToCellCommand command = new AddOnlineDeviceControllerToCellCommand(this.Provider.ObjectStore);
            command.Execute(fullDeviceInfo);
            return command.DeviceController;
        }

        /// <summary>
        /// Checks if the dragged node can be added.
        /// </summary>
        /// <param name="dataObject">Dragged data object.</param>
        /// <param name="index">The index where the data object will be inserted.</param>
        /// <returns>True, if the data object can be added, otherwise false.</returns>
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            // Kinematic machine references are refused here, even though Add can handle them.
            if (dataObject == null || dataObject.GetDataPresent("BelneVel.KinematicMachineReference"))
            {
                return false;
            }

            if (HardwareViewProvider.KnownDataFormatIsPresent(dataObject))
            {
                return true;
            }

            // Every item must qualify, so one bad item rejects the whole drop. An empty drop list
            // returns true.
            foreach (ObjectDescriptor dropData in this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var controller = this.Provider.ObjectStore.ClipboardManager.GetObject(dropData) as IDeviceController;
                var activeDevice = this.Provider.ObjectStore.ClipboardManager.GetObject(dropData) as IActiveDevice;

                if (controller == null && activeDevice == null)
                {
                    return false;
                }

                if (controller != null)
                {
                    // A project controller is only accepted if it is currently in a team or
                    // network, because this drop means "remove from team".
                    if (!this.Provider.ObjectStore.DomainObjectManager.IsCatalogObject(controller) && controller.Team == null && controller.Network == null)
                    {
                        return false;
                    }
                }
                else
                {
                    if (!this.Provider.ObjectStore.DomainObjectManager.IsCatalogObject(activeDevice))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Determines if an IDataObject may be moved to this node.
        /// </summary>
        /// <param name="dataObject">The data object to be moved.</param>
        /// <param name="index">The insertation index at this node.</param>
        /// <returns>True if it can be moved, otherwise false.</returns>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            // Online device infos and kinematic references cannot be moved, only added.
            if (dataObject.GetDataPresent("BelneVel.DeviceInfo"))
            {
                return false;
            }

            if (dataObject.GetDataPresent("BelneVel.KinematicMachineReference"))
            {
                return false;
            }

            var dropData = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

            if (dropData != null)
            {
                foreach (ObjectDescriptor objectDescriptor in dropData)
                {
                    var activeDevice = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IActiveDevice;

                    // Only active devices that already belong to the project may be moved; moving
                    // is delegated to the unassigned devices node.
                    if (activeDevice == null || !this.Provider.ObjectStore.DomainObjectManager.IsProjectObject(activeDevice))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Gets a list of filters for the Add-Menu.
        /// </summary>
        /// <returns>The list of filter types.</returns>
        public override IList<Type> GetFilterList(object parentObject)
        {
            return AddFilters.AllHardware;
        }

        /// <summary>
        /// Moves the data object to another place.
        /// </summary>
        /// <param name="dataObject">The data object to be moved.</param>
        /// <param name="index">The location of the insertation <see cref="int"/>.</param>
        public override void Move(IDataObject dataObject, int index)
        {
            this.UnassignedActiveDevicesNode.Move(dataObject, index);
        }

        /// <summary>
        /// Sets the list of controllers that contains all changed property
        /// values to null.
        /// </summary>
        internal override void Clean()
        {
            // Dropping the cached list forces DeviceControllers to re-read it from the cell on
            // next access.
            this.deviceControllers = null;

            this.UnassignedActiveDevicesNode.Clean();
            // The node is recreated by EnsureUnassignedActiveDevicesNode. Until then, Move and the
            // ListChanged handlers would dereference null.
            this.UnassignedActiveDevicesNode = null;

            base.Clean();
        }

        /// <summary>
        /// Event handler raised when something in a controller node changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">List changed event args.</param>
        internal void OnControllerNodeListChanged(object sender, ListChangedEventArgs e)
        {
            this.UnassignedActiveDevicesNode.RefreshNode();
        }

        /// <summary>
        /// Event handler raised when device controllers list changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">List changed event args.</param>
        internal void OnDeviceControllersListChanged(object sender, ListChangedEventArgs e)
        {
            // Property changes (ItemChanged) are ignored; only structural changes rebuild the
            // tree.
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemMoved:
                case ListChangedType.Reset:
                    RefreshNode(true);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Announces the new cell.
        /// </summary>
        /// <param name="cell">The new cell.</param>
        protected override void AnnounceCell(ICell cell)
        {
            base.AnnounceCell(cell);

            // Needs a cell, because DeviceControllers is null without one and this line would
            // throw.
            this.DeviceControllers.ListChanged += this.OnDeviceControllersListChanged;
            this.Provider.ObjectStore.ObjectStoreChanged += this.OnObjectStoreChanged;

            RegisterActiveDeviceControllerChanged(true);
        }

        /// <summary>
        /// Called after unassigning this node from a TreeNode.
        /// </summary>
        protected override void OnUnassignedFromTag()
        {
            foreach (var controllerNode in this.Children.OfType<DeviceControllerNode>())
            {
                controllerNode.ListChanged -= this.OnControllerNodeListChanged;
            }

            base.OnUnassignedFromTag();

            if (this.cellServices != null)
            {
                this.cellServices.OnlineControllersChanged -= this.OnOnlineControllersChanged;
                this.cellServices = null;
            }

            // The field is checked, not the property, so unassigning does not lazily create a list
            // only in order to unsubscribe from it.
            if (this.deviceControllers != null)
            {
                this.DeviceControllers.ListChanged -= this.OnDeviceControllersListChanged;
            }

            RegisterActiveDeviceControllerChanged(false);
            this.Provider.ObjectStore.ObjectStoreChanged -= this.OnObjectStoreChanged;
        }

        /// <summary>
        /// Updates the inner list of childs.
        /// </summary>
        protected override void UpdateInnerList()
        {
            // Resulting order: network nodes, root-level controllers, then not-loaded online
            // controllers, with the unassigned devices node always last.
            this.InnerList.Clear();

            if (this.Cell == null)
            {
                return;
            }

            // Added first and appended, so that each insert at Count - 1 below lands just in front
            // of it.
            EnsureUnassignedActiveDevicesNode();

            // Add all robot networks with their controllers
            foreach (var network in this.Cell.RobotNetworks)
            {
                this.AddRobotsNetworkNode(network, this.Count - 1);
            }

            // Now add all rest controllers directly under root node.
            foreach (var controller in this.DeviceControllers.Where(idc => idc.GetNetwork() == null))
            {
                this.AddDeviceController(controller, this.Count - 1);
            }

            this.UnassignedActiveDevicesNode.RefreshNode();

            // Runs asynchronously. The result is merged in later by
            // RefreshNotLoadedCellControllers on the UI thread.
            QueryNotLoadedCellControllers();
        }

        /// <summary>
        /// Adds the device controller to inner list.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="index">The Index at which the controller node is inserted.</param>
        private void AddDeviceController(IDeviceController deviceController, int index)
        {
            // Out-of-date controllers get a placeholder node with no list-change subscription.
            if (deviceController.IsOutOfDate)
            {
                var controllerNodeOutOfdate = new OutOfDateControllerNode(deviceController, this);
                this.InnerList.Insert(index, controllerNodeOutOfdate);
            }
            else
            {
                var controllerNode = new DeviceControllerNode(deviceController, this);
                controllerNode.ListChanged += this.OnControllerNodeListChanged;

                // Expands the root whenever a current controller is shown, so controllers are
                // visible straight away.
                this.Expand();
                this.InnerList.Insert(index, controllerNode);
            }
        }

        /// <summary>
        /// Adds a robot network and its network to the inner list.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="index">The index of the controller.</param>
        private void AddRobotsNetworkNode(IRobotsNetwork network, int index)
        {
            var networkNode = new RobotsNetworkNode(network, this, network.RoboTeams);

            this.InnerList.Insert(index, networkNode);
            networkNode.ListChanged += this.OnRobotsNetworkListChanged;
            network.RoboTeams.ListChanged -= this.OnRobotsNetworkListChanged;
            network.RoboTeams.ListChanged += this.OnRobotsNetworkListChanged;

            // notify tree we inserted a team.
            this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        private void EnsureUnassignedActiveDevicesNode()
        {
            if (this.UnassignedActiveDevicesNode == null)
            {
                this.UnassignedActiveDevicesNode = new UnassignedActiveDevicesNode(this.Cell, this);
            }

            if (!this.InnerList.Contains(this.UnassignedActiveDevicesNode))
            {
                this.InnerList.Add(this.UnassignedActiveDevicesNode);
            }
        }

        /// <summary>
        /// Callback method called when not loaded cell controllers are queried.
        /// </summary>
        /// <param name="ar">The async result object.</param>
        private void NotLoadedCellControllersQueried(IAsyncResult ar)
        {
            // The flag is cleared before anything else, even when the result is then discarded
            // because cellServices was released on unassign.
            lock (this.syncObj)
            {
                this.isQueryingNotLoaded = false;
            }

            if (this.cellServices == null)
            {
                return;
            }

            var onlineControllers = this.cellServices.EndGetOnlineControllers(ar);
            // The async callback may run off the UI thread, so the tree update is marshalled back
            // to it.
            TheApplication.Synchronize(this.RefreshNotLoadedCellControllers, onlineControllers);
        }

        /// <summary>
        /// Called when the active device controller has changed.
        /// </summary>
        /// <param name="sender">The sender of this event (context of active device controller).</param>
        /// <param name="e">The <see cref="ContextValueChangedEventArgs"/> with 
        /// the event data.</param>
        private void OnActiveDeviceControllerChanged(object sender, ContextValueChangedEventArgs e)
        {
            // Ignores context changes that arrive after the provider is detached or the solution
            // is closed.
            if (this.Provider == null || !this.Provider.ObjectStore.Solution.IsOpen)
            {
                return;
            }

            RefreshNode(true);

            if (ToolMediatorComponent.ActiveDeviceController == null)
            {
                return;
            }

            NodeObject controllerNode;
            // The active controller may not be shown in this tree, for example when it belongs to
            // another cell.
            if (!Provider.TryGetNodeObject(ToolMediatorComponent.ActiveDeviceController, out controllerNode))
            {
                return;
            }

            if (controllerNode == null)
            {
                return;
            }

            controllerNode.Expand();

            if (!controllerNode.HasChildren)
            {
                return;
            }

            NodeObject deviceProject = null;

            // Search for the project node of the controller.
            foreach (var child in controllerNode.Children)
            {
                var childNodeObject = child as NodeObject;

                if (childNodeObject != null && childNodeObject.Object is Syritia.Fdt.Container.IProject)
                {
                    deviceProject = childNodeObject;
                    break;
                }
            }

            if (deviceProject == null)
            {
                return;
            }

            deviceProject.Expand();

            var childProvider = deviceProject.Provider;

            foreach (var child in deviceProject.Children)
            {
                var childNodeObject = child as NodeObject;

                object nodeObj;

                // Children from the project provider may be raw objects rather than NodeObjects,
                // so they are resolved through that provider.
                if (childNodeObject == null && childProvider.TryGetNodeObject(child, out nodeObj))
                {
                    childNodeObject = nodeObj as NodeObject;
                }

                // Expands every DTM proxy below the device project except the bus entries listed
                // in CommunicationNodesNotToExpand.
                if (childNodeObject != null && childNodeObject.Object is IDtmProxy && !CommunicationNodesNotToExpand.Contains(((IDtmProxy)childNodeObject.Object).Name))
                {
                    childNodeObject.Expand();
                }
            }
        }

        /// <summary>
        /// Handles the object store changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            // Only creating, removing or changing teams or networks rebuilds the tree; other store
            // changes are ignored.
            if (e.CreatedDomainObjects.Any(objectStoreChangedFilterFunction)
                || e.RemovedDomainObjects.Any(objectStoreChangedFilterFunction)
                || e.ChangedDomainObjects.Any(objectStoreChangedFilterFunction))
            {
                this.RefreshNode(true);
            }
        }

        /// <summary>
        /// Called when online controllers have changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Not used.</param>
        private void OnOnlineControllersChanged(object sender, EventArgs e)
        {
            this.QueryNotLoadedCellControllers();
        }

        /// <summary>
        /// Event handler raised when something in a robots network changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">List changed event args.</param>
        private void OnRobotsNetworkListChanged(object sender, ListChangedEventArgs e)
        {
            this.UnassignedActiveDevicesNode.RefreshNode();
        }

        /// <summary>
        /// Queries the not loaded cell controllers.
        /// </summary>
        private void QueryNotLoadedCellControllers()
        {
            if (this.Cell == null)
            {
                return;
            }

            lock (this.syncObj)
            {
                // At most one query runs at a time. A trigger that arrives while one is running is
                // dropped rather than queued.
                if (this.isQueryingNotLoaded)
                {
                    return;
                }

                this.isQueryingNotLoaded = true;
            }

            if (this.cellServices == null)
            {
                // Created on first query and kept until unassign, so the OnlineControllersChanged
                // subscription is made only once.
                this.cellServices = this.Provider.GetService<IAtomsServices>(true).GetCellServices(this.Cell);
                this.cellServices.OnlineControllersChanged += this.OnOnlineControllersChanged;
            }

            this.cellServices.BeginGetOnlineControllers(this.NotLoadedCellControllersQueried, null);
        }

        /// <summary>
        /// Refreshes the cell controllers that are not already loaded.
        /// </summary>
        /// <param name="controllers">A list of controllers gathered from
        /// the cell.</param>
        private void RefreshNotLoadedCellControllers(IList<IOnlineDeviceController> controllers)
        {
            // Placeholders whose controller has no parent are the not-loaded online controllers
            // added earlier, keyed by Identifier. A duplicate identifier among them would throw in
            // Add.
            var oldControllerData = new Dictionary<string, OutOfDateControllerNode>(this.InnerList.Count);

            var updateControllers =
                from node in this.InnerList.OfType<OutOfDateControllerNode>()
                where node.Controller.Parent == null
                select node;

            foreach (var node in updateControllers)
            {
                oldControllerData.Add(node.Controller.Identifier, node);
            }

            foreach (var controller in controllers)
            {
                var newNode = new OutOfDateControllerNode(controller, this);

                OutOfDateControllerNode oldNode;
                if (oldControllerData.TryGetValue(controller.Identifier, out oldNode))
                {
                    // A known controller is only replaced when its name changed. The node is
                    // removed and reinserted at the same index, so that the tree redraws it.
                    if (oldNode.DisplayName != newNode.DisplayName)
                    {
                        int index = this.InnerList.IndexOf(oldNode);

                        if (index != -1)
                        {
                            this.InnerList.RemoveAt(index);
                            this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

                            this.InnerList.Insert(index, newNode);
                            this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
                        }
                    }

                    oldControllerData.Remove(controller.Identifier);
                }
                else
                {
                    // New online controllers are inserted just in front of the unassigned devices
                    // node, keeping that node last.
                    int index = this.InnerList.IndexOf(this.UnassignedActiveDevicesNode);

                    if (index == -1)
                    {
                        index = InnerList.Count == 0 ? 0 : InnerList.Count - 1;
                    }

                    this.InnerList.Insert(index, newNode);
                    this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
                }
            }

            // Whatever is left was not reported this time, so those controllers are no longer
            // online and their nodes are removed.
            foreach (var node in oldControllerData.Values)
            {
                int index = this.InnerList.IndexOf(node);

                if (index != -1)
                {
                    this.InnerList.RemoveAt(index);
                    this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
                }
            }
        }

        /// <summary>
        /// Registers or unregisters the handler <see cref="OnActiveDeviceControllerChanged"/> to the active device controller event.
        /// </summary>
        /// <param name="register">True, if handler should be registered 
        /// otherwise false.</param>
        private void RegisterActiveDeviceControllerChanged(bool register)
        {
            // Without an IUIFramework2 service the handler is never attached, and so it never has
            // to be detached.
            var uiFramework = this.Provider.Site.GetService(typeof(IUIFramework2)) as IUIFramework2;

            if (uiFramework == null)
            {
                return;
            }

            var context = uiFramework.GetContext("BelneVel.ActiveDeviceController");

            if (register)
            {
                context.ValueChanged += this.OnActiveDeviceControllerChanged;
            }
            else
            {
                context.ValueChanged -= this.OnActiveDeviceControllerChanged;
            }
        }

        /// <summary>
        /// Names are matched case-insensitively against IDtmProxy.Name.
        /// </summary>
        private static readonly HashSet<string> CommunicationNodesNotToExpand = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "LANDALIA Controller Bus (KCB)" };
    }
}
