/*
 * Keeps a link-diagram model of the current cell in step with its domain objects. It holds nodes
 * for robot networks, robot teams, device controllers, kinematic machines, semaphores, shared
 * smart pads and online controllers, and wires for the relations between them. UpdateNodes
 * rebuilds the node set from GetObjectsToLoad, then UpdateLinks derives wires from the loaded
 * nodes, so nodes must be refreshed before links. Cell-service events and domain-object changes
 * funnel into Update, which moves to the invoker's thread first, while online controllers arrive
 * through an asynchronous query whose callback passes them to RefreshOnlineControllers on that
 * thread. Linking and deletion requests from the diagram become commands on the object store, with
 * SuppressUpdate holding off refreshes until they finish.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;

using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DomainObjectAbstraction;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Online;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.WorkVisualCommonUI;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior;

using Northwoods.GoXam.Model;

namespace BelneVel.CellConfiguration.ViewModel
{
    /// <summary>
    /// This is the main model for displaying all objects of the cell in a link diagram.
    /// </summary>
    public class CellConfigurationViewModel : GraphLinksModel<NodeViewModel, string, string, WireViewModel>, IDisposable
    {
        /// <summary>
        /// Contains all currently loaded wires <see cref="WireViewModel"/>
        /// </summary>
        private readonly ObservableCollection<WireViewModel> allLinks;

        /// <summary>
        /// Contains all currently loaded nodes <see cref="NodeViewModel"/>
        /// </summary>
        private readonly ObservableCollection<NodeViewModel> allNodes;

        /// <summary>
        /// <see cref="IDomainObjectAbstraction"/>
        /// </summary>
        private readonly IDomainObjectAbstraction domainObjectAbstraction;

        /// <summary>
        /// Contains all links which already calculated <see cref="AtomsCalculationService"/>
        /// </summary>
        private readonly Dictionary<string, WireViewModel> loadedLinks;

        /// <summary>
        /// Contains all nodes which already calculated <see cref="AtomsCalculationService"/>
        /// </summary>
        private readonly Dictionary<string, NodeViewModel> loadedNodes;

        /// <summary>
        /// Sync object to lock when <see cref="allNodes"/> or <see cref="allLinks"/> got modified
        /// </summary>
        private readonly object modifyingListSync;

        /// <summary>
        /// Device watcher source: AddNode registers each device controller's base address for
        /// monitoring and UpdateNodes removes it when that controller's node goes away; the same
        /// instance is also handed to every device controller node.
        /// </summary>
        private readonly IOnlineDevices onlineDevices;

        /// <summary>
        /// Guards isQueryingNotLoaded, which is read and written both by callers of
        /// QueryNotLoadedCellControllers and by the asynchronous callback
        /// NotLoadedCellControllersQueried, so at most one online-controller query is started at a
        /// time.
        /// </summary>
        private readonly object syncObj;

        /// <summary>
        /// Drag preview links. Any change to this collection runs UpdateLinks through
        /// OnTemporaryLinksCollectionChanged, and GetWiresToLoad turns each entry into a wire of
        /// type Temporary.
        /// </summary>
        private readonly ObservableCollection<TemporaryLink> temporaryLinks;

        /// <summary>
        /// Passed to every MathematicallyCoupleWireViewModel that GetMotionMasterConnections
        /// creates.
        /// </summary>
        private readonly IToolBaseManagement toolBaseManagement;

        /// <summary>
        /// <see cref="IAtomsServices"/>
        /// </summary>
        private IAtomsServices atomsServices;

        /// <summary>
        /// Instance of <see cref="ICellServices" />
        /// <remarks>
        /// This instance was created from the Atoms services.
        /// </remarks>
        /// </summary>
        private ICellServices cellServices;

        /// <summary>
        /// <see cref="ICommandProvider"/>
        /// </summary>
        private ICommandProvider commandProvider;

        /// <summary>
        /// Indicator for object disposal <see cref="Dispose()"/>
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Indicates whether or not all <see cref="RoboTeam"/>s contain <see cref="NodeViewModel"/> 'Groups'
        /// </summary>
        private bool groupsVisible;

        /// <summary>
        /// Indicator whether the device controllers are currently queried
        /// </summary>
        private bool isQueryingNotLoaded;

        /// <summary>
        /// Cached result of comparing Layout with "UserLayout"; null means not yet computed, and
        /// the Layout setter resets it to null so the next read compares again.
        /// </summary>
        private bool? isUserLayout;

        /// <summary>
        /// <see cref="IOutputWindow"/>
        /// </summary>
        private IOutputWindow logger;

        /// <summary>
        /// Indicates whether or not all <see cref="RoboTeam"/>s contain the <see cref="NodeViewModel"/> 'Semaphores'
        /// </summary>
        private bool semaphoresVisible;

        /// <summary>
        /// Used to move Update and the online-controller refresh onto the invoker's thread; it is
        /// set to null in Dispose(true).
        /// </summary>
        private ISynchronizeInvoke synchronizeInvoker;
        /// <summary>
        /// Backing field of DtmTreeBuilder; stays null until the property is first read or set
        /// internally.
        /// </summary>
        private IDtmTreeBuilder _dtmTreeBuilder;

        /// <summary>
        /// Used only to look up and run the "BelneVel.SetControllerOptions" command when a
        /// controller has no firmware version.
        /// </summary>
        private readonly ISyritiaCommandManager commandManager;

        /// <summary>
        /// Creates the model for the current cell and registers for its changes.
        /// </summary>
        public CellConfigurationViewModel(IAtomsServices atomsServices, ICommandProvider commandProvider,
            ICommonResourceService2 resourceService, ISynchronizeInvoke synchronizeInvoker, IOnlineDevices onlineDevices,
            IToolBaseManagement toolBaseManagement, IDomainObjectAbstraction domainObjectAbstraction,
            ISyritiaCommandManager commandManager)
        {
            ResourceService = resourceService;
            this.atomsServices = atomsServices;
            this.commandProvider = commandProvider;
            this.synchronizeInvoker = synchronizeInvoker;
            this.onlineDevices = onlineDevices;
            this.toolBaseManagement = toolBaseManagement;
            this.domainObjectAbstraction = domainObjectAbstraction;
            // Non-reference data changes reported by the abstraction lead to Update without a
            // controller query; the lists it watches are bound in GetObjectsToLoad on every node
            // load.
            this.domainObjectAbstraction.DataChanged += OnDomainObjectAbstractionDataChanged;
            this.commandManager = commandManager;
            logger = CellConfigurationConstants.Logger;

            // The cell services are fetched once for this cell; all later event subscriptions and
            // the online-controller query go through this instance until Dispose clears it.
            CurrentCell = atomsServices.TheCell;
            cellServices = atomsServices.GetCellServices(CurrentCell);

            Modifiable = true;
            // Base-model settings: the diagram may be edited and identifies node data through
            // their Id property.
            NodeKeyPath = "Id";
            groupsVisible = true;
            semaphoresVisible = true;
            syncObj = new object();
            isQueryingNotLoaded = false;
            modifyingListSync = new object();
            // Updates must be enabled here so the UpdateNodes and UpdateLinks calls below actually
            // load the initial diagram.
            SuppressUpdate = false;

            loadedNodes = new Dictionary<string, NodeViewModel>();
            allNodes = new ObservableCollection<NodeViewModel>();
            loadedLinks = new Dictionary<string, WireViewModel>();
            allLinks = new ObservableCollection<WireViewModel>();
            temporaryLinks = new ObservableCollection<TemporaryLink>();
            // Subscribed before the first load so that any later edit of the temporary links
            // rebuilds the wires.
            temporaryLinks.CollectionChanged += OnTemporaryLinksCollectionChanged;

            // Nodes are loaded before links because GetWiresToLoad looks nodes up in allNodes and
            // loadedNodes. The same collection instances then stay the model's sources for its
            // whole life; later updates edit them in place instead of replacing them.
            UpdateNodes();
            UpdateLinks();
            NodesSource = allNodes;
            LinksSource = allLinks;

            // Handlers are attached only after the initial load; Dispose(true) detaches exactly
            // these handlers again.
            cellServices.DeviceControllersChanged += OnDeviceControllersChanged;
            cellServices.PhysicalObjectsChanged += OnPhysicalObjectsChanged;
            cellServices.OnlineControllersChanged += OnOnlineControllersChanged;
            cellServices.CellActiveDevicesChanged += OnActiveDevicesChanged;
            cellServices.GeometricChanged += OnGeometricChanged;
            cellServices.RoboTeamsChanged += OnRoboTeamsChanged;

            // Starts the first asynchronous search for online controllers; its result is merged
            // later on the invoker's thread by RefreshOnlineControllers.
            QueryNotLoadedCellControllers();
        }

        /// <summary>
        /// Finalizer path: Dispose(false) returns at once because Dispose(bool) releases nothing
        /// unless disposing is true; afterwards the instance is only marked disposed.
        /// </summary>
        ~CellConfigurationViewModel()
        {
            if (!disposed)
            {
                Dispose(false);
            }
            disposed = true;
        }

        /// <summary>
        /// Gets the current <see cref="ICell">cell</see> displayed in the link view.
        /// </summary>
        public ICell CurrentCell { get; private set; }        

        /// <summary>
        /// Creates a default DtmTreeBuilder on first read unless one was assigned through the
        /// internal setter; it is used only when importing a controller configuration in
        /// ExecuteAddKinematicMachineToControllerCommand.
        /// </summary>
        public IDtmTreeBuilder DtmTreeBuilder
        {
            get => _dtmTreeBuilder ?? (_dtmTreeBuilder = new DtmTreeBuilder());
            internal set => _dtmTreeBuilder = value;
        }

        /// <summary>
        /// Indicates whether or not all <see cref="RoboTeam"/>s contain <see cref="NodeViewModel"/> 'Groups'
        /// </summary>
        public bool GroupsVisible
        {
            get => groupsVisible;
            set
            {
                if (groupsVisible == value)
                {
                    return;
                }
                groupsVisible = value;
                
                // Only nodes already loaded are changed; nodes created later receive GroupsVisible
                // in their constructor in AddNode. No Update follows, because the set of objects
                // returned by GetObjectsToLoad does not depend on this flag.
                foreach (RoboTeamNodeViewModel roboTeamNode in loadedNodes.Values.OfType<RoboTeamNodeViewModel>())
                {
                    roboTeamNode.GroupsVisible = groupsVisible;
                }
                foreach (RobotsNetworkNodeViewModel roboTeamNode in loadedNodes.Values.OfType<RobotsNetworkNodeViewModel>())
                {
                    roboTeamNode.GroupsVisible = groupsVisible;
                }
            }
        }

        public bool IsUserLayout
        {
            get
            {
                // The comparison ignores case, so a cell without Layout metadata reads as "Fixed"
                // and yields false; the cache is cleared only by the Layout setter on this
                // instance.
                if (!isUserLayout.HasValue)
                {
                    isUserLayout = "UserLayout".Equals(Layout, StringComparison.InvariantCultureIgnoreCase);
                }

                return isUserLayout.Value;
            }
        }

        public string Layout
        {
            get
            {
                // Returns null once disposed or when the cell or its properties root is missing;
                // without a stored "Layout" entry the layout defaults to "Fixed".
                if (disposed || CurrentCell == null || CurrentCell.PropertiesRoot == null)
                {
                    return default;
                }

                if (CurrentCell.PropertiesRoot.ContainsMetaData("Layout"))
                    return CurrentCell.PropertiesRoot.GetMetaDataValue<string>("Layout");
                else
                    return "Fixed";
            }
            set
            {
                // The cache is cleared before writing so IsUserLayout compares against the new
                // value on its next read.
                isUserLayout = null;
                // The metadata write runs in an object-store transaction on the cell; EndUpdate is
                // reached only if the write does not throw.
                using (OsTrans openTransaction = new OsTrans(CurrentCell))
                {
                    CurrentCell.PropertiesRoot.SetMetaDataValue("Layout", value);
                    openTransaction.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Gets the Syritia <see cref="ICommonResourceService2" /> instance.
        /// </summary>
        /// <value>
        /// The  Syritia <see cref="ICommonResourceService2" /> instance.
        /// </value>
        public ICommonResourceService2 ResourceService { get; private set; }

        /// <summary>
        /// Indicates whether or not all <see cref="RoboTeam"/>s contain the <see cref="NodeViewModel"/> 'Semaphores'
        /// </summary>
        public bool SemaphoresVisible
        {
            get => semaphoresVisible;
            set
            {
                if (semaphoresVisible == value)
                {
                    return;
                }
                semaphoresVisible = value;
                // Unlike GroupsVisible, this flag changes what is loaded: GetObjectsToLoad adds
                // semaphores and shared smart pads only while it is true and GetWiresToLoad emits
                // semaphore wires only then, so a full Update follows the node changes.
                foreach (RoboTeamNodeViewModel roboTeamNode in loadedNodes.Values.OfType<RoboTeamNodeViewModel>())
                {
                    roboTeamNode.SemaphoresVisible = semaphoresVisible;
                }
                Update();
            }
        }

        /// <summary>
        /// Indicates whether or not the <see cref="Update()"/> method is suppressed
        /// </summary>
        public bool SuppressUpdate { get; set; }

        /// <summary>
        /// Gets a temporary link, which is displayed during a drag drop operation in the diagram view.
        /// </summary>
        public IList<TemporaryLink> TemporaryLinks => temporaryLinks;

        /// <summary>
        /// Activates the User layout in link view.
        /// </summary>
        public void ActivateUserLayout()
        {
            // Stored in the cell's metadata through the Layout setter, after which IsUserLayout
            // returns true.
            Layout = "UserLayout";
        }

        /// <summary>
        /// Acts only when the drop target is a device controller; for any other target the
        /// transaction is opened and ended with no change.
        /// </summary>
        public void AddObjects(IKinematicMachineReference kinematicMachineReference, IDomainObject targetDomainObject)
        {
            using (OsTrans openTransaction = new OsTrans(atomsServices.ObjectStore, "Adding DragDrop data"))
            {
                if (targetDomainObject is IDeviceController deviceController)
                {
                    // Asks for the variant that exactly matches the controller's generation,
                    // firmware type, firmware version and voltage; when none matches, the first
                    // listed variant is used, and First throws if the reference has no variants at
                    // all.
                    IKinematicMachineVariantReference variant = kinematicMachineReference.GetVariant(
                        deviceController.GetControllerGenerationType(),
                        deviceController.GetControllerFirmwareType(),
                        deviceController.FirmwareVersion,
                        deviceController.GetVoltage(),
                        KinematicMachineSelectionMode.Exact);

                    if (variant == null)
                    {
                        variant = kinematicMachineReference.Variants.First();
                    }

                    // The machine is created in the object store under the reference's display
                    // name and then attached along the same path as a catalog machine dropped on a
                    // controller.
                    IKinematicMachine machine = variant.CreateKinematicMachine(atomsServices.ObjectStore,
                        kinematicMachineReference.DisplayName);

                    ExecuteAddKinematicMachineToControllerCommand(machine, deviceController);
                }
                openTransaction.EndUpdate();
            }
        }

        /// <summary>
        /// Adds descriptor data to the link diagram.
        /// </summary>
        /// <param name="descriptors">The <see cref="IEnumerable{ObjectDescriptor}"/></param>
        /// <param name="targetDomainObject">The target DomainObject to the descriptors.</param>
        public void AddObjects(IEnumerable<ObjectDescriptor> descriptors, IDomainObject targetDomainObject)
        {
            using (OsTrans openTransaction = new OsTrans(atomsServices.ObjectStore, "Adding DragDrop data"))
            {
                foreach (var descriptor in descriptors)
                {
                    // Descriptors that do not resolve to a domain object, or resolve to one that
                    // is not a catalog object, are skipped without notice.
                    IDomainObject obj = atomsServices.ObjectStore.ClipboardManager.GetObject(descriptor) as IDomainObject;
                    if (obj != null && atomsServices.ObjectStore.DomainObjectManager.IsCatalogObject(obj))
                    {
                        // A target that is not a robot team gives null here, which makes
                        // ExecuteAddDeviceControllerCommand add the controller to the cell only;
                        // controllers are always added with isOutOfDate false.
                        IRoboTeam team = targetDomainObject as IRoboTeam;
                        IDeviceController controller = obj as IDeviceController;
                        if (controller != null)
                        {
                            ExecuteAddDeviceControllerCommand(controller, false, team);
                        }

                        // A catalog machine dropped on empty space (null target) is added to the
                        // cell unattached; dropped on a controller it is attached to that
                        // controller; dropped on any other object it is ignored.
                        IKinematicMachine kinematicMachine = obj as IKinematicMachine;
                        if (kinematicMachine != null && targetDomainObject == null)
                        {
                            ExecuteAddKinematicMachineCommand(kinematicMachine);
                        }

                        controller = targetDomainObject as IDeviceController;
                        if (kinematicMachine != null && controller != null)
                        {
                            ExecuteAddKinematicMachineToControllerCommand(kinematicMachine, controller);
                        }
                    }
                }
                openTransaction.EndUpdate();
            }
        }

        public void AddOnlineDeviceController(IEnumerable<FullDeviceInfo> deviceInfos, IDeviceController deviceController)
        {
            // With a target controller, each device info is written into that same controller in
            // turn, so with infos A then B the controller ends with B's address and identifiers;
            // with no target, each info adds a new controller through a command.
            foreach (FullDeviceInfo deviceInfo in deviceInfos)
            {
                if (deviceController != null)
                {
                    UpdateDeviceController(deviceController, deviceInfo);
                }
                else
                {
                    AddOnlineDeviceControllerToProject(deviceInfo);
                }
            }
        }

        /// <summary>
        /// Checks whether or not any of the nodes and links can be deleted.
        /// </summary>
        /// <param name="nodes">All nodes which should be deleted</param>
        /// <param name="wires">All wires which should be deleted</param>
        /// <returns>True if any node or link can be deleted, else false</returns>
        public bool CanDelete(ICollection<NodeViewModel> nodes, ICollection<WireViewModel> wires)
        {
            // True when at least one node or wire is deletable; Delete filters each item again
            // with the single-item overloads.
            return nodes.Any(CanDelete) || wires.Any(CanDelete);
        }

        /// <summary>
        /// Checks whether or not the wire can be deleted
        /// </summary>
        /// <param name="wire">The wires which should be deleted</param>
        /// <returns>True if the wire can be deleted, else false</returns>
        public bool CanDelete(WireViewModel wire)
        {
            // Only these four relation types can be removed by the user; any other type, such as
            // SmartPadToController or Temporary, returns false.
            WireType type = wire.Type;
            return type == WireType.SemaphoreToController || type == WireType.AttachedToFlange ||
                   type == WireType.CoupledMathematically || type == WireType.ControllerToMachine;
        }

        /// <summary>
        /// Checks whether or not the node can be deleted
        /// </summary>
        /// <param name="node">The node which should be deleted</param>
        /// <returns>True if the node could be deleted, else false</returns>
        public bool CanDelete(NodeViewModel node)
        {
            // Every node that is not a device controller node is deletable; a device controller
            // node only while it is Enabled.
            DeviceControllerNodeViewModel dcNode = node as DeviceControllerNodeViewModel;
            return dcNode == null || dcNode.Enabled;
        }

        /// <summary>
        /// Creates links between the <see cref="fromNode"/> and <see cref="toNode"/>.
        /// </summary>
        /// <param name="option">The selected <see cref="LinkingOption"/></param>
        /// <param name="fromNode">The 'from node'.</param>
        /// <param name="toNode">The 'to node'.</param>
        public void CreateLink(LinkingOption option, NodeViewModel fromNode, NodeViewModel toNode)
        {
            // Set for controller pairs and for machine pairs whose from machine has a controller
            // in a team; only then are nodes reloaded in the finally block, while links are
            // reloaded after every call.
            bool createdNewObjectsWhichNeedsTodBeLoaded = false;
            try
            {
                // While set, UpdateNodes, UpdateLinks and QueryNotLoadedCellControllers return
                // early, so events raised by the commands below, and the UpdateLinks triggered by
                // clearing the temporary links, do not rebuild the diagram midway.
                SuppressUpdate = true;
                // Remove previously created temporary links before adding the new links to get consistent processing
                if (TemporaryLinks.Count > 0) TemporaryLinks.Clear();

                // Puts a device controller, if either node is one, in the from position; the type
                // checks below rely on that order.
                OrderFromToLink(ref fromNode, ref toNode);
                DeviceControllerNodeViewModel fromController = fromNode as DeviceControllerNodeViewModel;
                DeviceControllerNodeViewModel toController = toNode as DeviceControllerNodeViewModel;
                KinematicMachineNodeViewModel fromKinematic = fromNode as KinematicMachineNodeViewModel;
                KinematicMachineNodeViewModel toKinematic = toNode as KinematicMachineNodeViewModel;
                SemaphoreNodeViewModel toSemaphore = toNode as SemaphoreNodeViewModel;

                // A controller with a blank firmware version first runs the options command; if
                // that is cancelled or fails, no link is made, and the finally block still reloads
                // the links.
                if (fromController != null && !HasValidFirmwareVersion(fromController.DeviceController))
                {
                    return;
                }

                // Each pair hands the chosen wire type to its CreateLink overload, and each
                // overload ignores any type that is not its own.
                if (fromController != null && toController != null)
                {
                    CreateLink(option.Type, fromController.DeviceController, toController.DeviceController);
                    createdNewObjectsWhichNeedsTodBeLoaded = true;
                }

                if (fromController != null && toKinematic != null)
                {
                    CreateLink(option.Type, fromController.DeviceController, toKinematic.KinematicMachine);
                }

                if (fromKinematic != null && toKinematic != null)
                {
                    if (fromKinematic.DeviceController != null && fromKinematic.DeviceController.Team != null)
                    {
                        createdNewObjectsWhichNeedsTodBeLoaded = true;
                    }

                    CreateLink(option.Type, fromKinematic.KinematicMachine, toKinematic.KinematicMachine);
                }

                if (fromController != null && toSemaphore != null)
                {
                    CreateLink(option.Type, fromController.DeviceController, toSemaphore.Semaphore);
                }
            }
            finally
            {
                SuppressUpdate = false;
                if (createdNewObjectsWhichNeedsTodBeLoaded) UpdateNodes();
                UpdateLinks();
            }
        }

        /// <summary>
        /// Deletes nodes and wires.
        /// </summary>
        /// <param name="nodes">The nodes to be deleted.</param>
        /// <param name="wires">The wires to be deleted.</param>
        public void Delete(ICollection<NodeViewModel> nodes, ICollection<WireViewModel> wires)
        {
            // SuppressUpdate holds off refreshes triggered by the commands; the finally block
            // always runs a full Update, even when a command throws.
            try
            {
                SuppressUpdate = true;
                // All removals share one transaction on the cell; EndUpdate is skipped when any
                // command throws.
                using (OsTrans openTransaction = new OsTrans(CurrentCell))
                {
                    // Analyze wires as the nodes might depend on these
                    foreach (WireViewModel wire in wires.Where(CanDelete))
                    {
                        // Each case casts the wire ends: flange wires run from parent machine to
                        // attached machine, coupling wires from machine to its master (so master
                        // is passed first on removal), controller wires carry the machine at
                        // ToNode, and semaphore wires run from semaphore to controller.
                        switch (wire.Type)
                        {
                            case WireType.AttachedToFlange:
                                commandProvider.GetCommand<IRemoveMotionRelationCommand>()
                                    .DetachFromFlange((IKinematicMachine)wire.FromNode.DomainObject, (IKinematicMachine)wire.ToNode.DomainObject);
                                break;
                            case WireType.CoupledMathematically:
                                commandProvider.GetCommand<IRemoveMotionRelationCommand>()
                                    .RemoveMathematicallyCoupling((IKinematicMachine)wire.ToNode.DomainObject, (IKinematicMachine)wire.FromNode.DomainObject);
                                break;
                            case WireType.ControllerToMachine:
                                commandProvider.GetCommand<IRemoveDeviceFromControllerCommand>().Execute((IActiveDevice)wire.ToNode.DomainObject);
                                break;
                            case WireType.SemaphoreToController:
                                DetachControllerFromSemaphore((ISemaphore)wire.FromNode.DomainObject, wire.ToNode.DeviceController);
                                break;
                        }
                    }

                    // Each node's domain object is tested against every type in turn; a smart pad
                    // node instead turns off the shared pendant of its team.
                    foreach (NodeViewModel node in nodes.Where(CanDelete))
                    {
                        if (node.DomainObject is IDeviceController) DeleteDeviceController(node.DomainObject as IDeviceController);
                        if (node.DomainObject is IKinematicMachine) DeleteKinematicMachine(node.DomainObject as IKinematicMachine);
                        if (node.DomainObject is ISemaphore) DeleteSemaphore(node.DomainObject as ISemaphore);
                        if (node.DomainObject is IRobotsNetwork) DeleteRobotsNetwork(node.DomainObject as IRobotsNetwork);
                        if (node.DomainObject is IRoboTeam) DeleteRoboTeam(node.DomainObject as IRoboTeam);
                        SmartPadNodeViewModel smartPadNode = node as SmartPadNodeViewModel;
                        if (smartPadNode != null) DisableSharedPendant(smartPadNode);
                    }

                    openTransaction.EndUpdate();
                }
            }
            finally
            {
                SuppressUpdate = false;
                Update();
            }
        }

        /// <summary>
        /// Releases the bindings and the loaded nodes and wires.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) runs only on the first call; later calls only set the flag and
            // suppress finalization again.
            if (!disposed)
            {
                Dispose(true);
            }
            disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Tries to find the View's <see cref="NodeViewModel"/> whose <see cref="BelneVel.Atoms"/> matches the <see cref="AtomsDomainObject"/>.
        /// </summary>
        /// <param name="domainObject">The AtomDomainObject.</param>
        /// <returns></returns>
        public NodeViewModel FindNodeViewModel(INamedDomainObject domainObject)
        {
            // Looks up under the key produced by NodeViewModel.GetKey for the object; returns null
            // if no node is loaded for it.
            string key = NodeViewModel.GetKey(domainObject);
            NodeViewModel node;
            loadedNodes.TryGetValue(key, out node);
            return node;
        }

        public ICollection<LinkingOption> GetLinkingOptions(NodeViewModel fromNode, NodeViewModel toNode)
        {
            // Returns null when the ordered pair is not one of the four supported combinations or
            // the matching overload rejects it; otherwise each option carries the wire type that
            // CreateLink later dispatches on.
            OrderFromToLink(ref fromNode, ref toNode);
            DeviceControllerNodeViewModel fromController = fromNode as DeviceControllerNodeViewModel;
            DeviceControllerNodeViewModel toController = toNode as DeviceControllerNodeViewModel;
            KinematicMachineNodeViewModel fromKinematic = fromNode as KinematicMachineNodeViewModel;
            KinematicMachineNodeViewModel toKinematic = toNode as KinematicMachineNodeViewModel;
            SemaphoreNodeViewModel toSemaphore = toNode as SemaphoreNodeViewModel;


            if (fromController != null && toKinematic != null) return GetLinkingOptions(fromController.DeviceController, toKinematic.KinematicMachine);
            if (fromController != null && toController != null) return GetLinkingOptions(fromController.DeviceController, toController.DeviceController);
            if (fromKinematic != null && toKinematic != null) return GetLinkingOptions(fromKinematic.KinematicMachine, toKinematic.KinematicMachine);
            if (fromController != null && toSemaphore != null) return GetLinkingOptions(fromController.DeviceController, toSemaphore.Semaphore);
            return null;
        }

        /// <summary>
        /// Executes the asynchronous query of all OnlineControllers <see cref="OnlineDeviceController"/>
        /// in the control cell that are not available as <see cref="DeviceController"/> or <see cref="RoboTeam"/> in this cell.
        /// </summary>
        public void QueryNotLoadedCellControllers()
        {
            // Skipped while updates are suppressed and after disposal, which sets CurrentCell to
            // null.
            if (SuppressUpdate || CurrentCell == null)
            {
                return;
            }
            // The flag is tested and set under syncObj, so concurrent callers start at most one
            // query; NotLoadedCellControllersQueried clears it when the query returns.
            lock (syncObj)
            {
                if (isQueryingNotLoaded)
                {
                    return;
                }
                isQueryingNotLoaded = true;
            }

            // Completion is reported to NotLoadedCellControllersQueried; no state object is
            // passed.
            cellServices.BeginGetOnlineControllers(NotLoadedCellControllersQueried, null);
        }

        /// <summary>
        /// Updates all nodes and wires.
        /// </summary>
        public void Update(bool queryNotLoadedControllers = true)
        {
            // Called off the invoker's thread, the same call is re-issued through Invoke with the
            // same argument and this call returns, so the work below always runs on the invoker's
            // thread.
            if (synchronizeInvoker.InvokeRequired)
            {
                synchronizeInvoker.Invoke(new Action<bool>(Update), new object[] { queryNotLoadedControllers });
                return;
            }

            // Nodes come first because GetWiresToLoad builds wires from the nodes that are loaded
            // now.
            UpdateNodes();

            UpdateLinks();

            if (queryNotLoadedControllers)
            {
                QueryNotLoadedCellControllers();
            }
        }

        /// <summary>
        /// Updates all links.
        /// </summary>
        public void UpdateLinks()
        {
            // Rebuilds wires by difference: each wire from GetWiresToLoad is offered to AddWire,
            // which keeps an already loaded wire with the same Id, and afterwards every loaded
            // wire whose Id was not produced in this pass is disposed and removed.
            if (SuppressUpdate) return;

            using (logger.CreateBracket(nameof(UpdateLinks)))
            {
                try
                {
                    // StartTransaction and CommitTransaction are the base model's transaction
                    // calls; the commit runs in the finally block even if loading throws.
                    StartTransaction(nameof(UpdateLinks));
                    HashSet<string> loadedWireIds = new HashSet<string>();
                    lock (modifyingListSync)
                    {
                        foreach (WireViewModel wire in GetWiresToLoad())
                        {
                            AddWire(wire);
                            loadedWireIds.Add(wire.Id);
                        }

                        // Walks backwards so RemoveAt does not shift entries that are still to be
                        // visited.
                        for (int i = allLinks.Count - 1; i >= 0; i--)
                        {
                            WireViewModel wire = allLinks[i];
                            if (loadedWireIds.Contains(wire.Id))
                            {
                                continue;
                            }
                            wire.Dispose();
                            loadedLinks.Remove(wire.Id);
                            allLinks.RemoveAt(i);
                        }
                    }
                }
                finally
                {
                    CommitTransaction(nameof(UpdateLinks));
                }
            }
        }

        /// <summary>
        /// Updates all nodes.
        /// </summary>
        public void UpdateNodes()
        {
            // Same difference scheme as UpdateLinks: nodes for new keys are created, existing
            // nodes are kept unchanged, and nodes whose key is no longer produced are disposed and
            // removed.
            if (SuppressUpdate) return;

            using (logger.CreateBracket(nameof(UpdateNodes)))
            {
                try
                {
                    StartTransaction(nameof(UpdateNodes));
                    // Reading the objects also binds team semaphore lists to the domain object
                    // abstraction, which is why this runs on every node update.
                    IEnumerable<object> allDomainObjects = GetObjectsToLoad();

                    HashSet<string> loadedNodeIds = new HashSet<string>();
                    lock (modifyingListSync)
                    {
                        foreach (object domainObject in allDomainObjects)
                        {
                            string nodeKey = NodeViewModel.GetKey(domainObject);
                            if (!loadedNodes.ContainsKey(nodeKey))
                            {
                                AddNode(domainObject);
                            }
                            loadedNodeIds.Add(nodeKey);
                        }

                        for (int i = allNodes.Count - 1; i >= 0; i--)
                        {
                            NodeViewModel node = allNodes[i];
                            // Online controller nodes are never produced by GetObjectsToLoad, so
                            // they are left alone here; RefreshOnlineControllers adds and removes
                            // them.
                            if (node.DomainObject is IOnlineDeviceController || loadedNodeIds.Contains(node.Id))
                            {
                                continue;
                            }

                            node.Dispose();
                            IDeviceController deviceController = node.DomainObject as IDeviceController;
                            if (deviceController != null)
                            {
                                // Stops watching the address that AddNode registered for this
                                // controller.
                                onlineDevices.AllDeviceWatcher.RemoveMonitoringAddress(deviceController.BaseAddress);
                            }
                            loadedNodes.Remove(node.Id);
                            allNodes.RemoveAt(i);
                        }
                    }
                }
                finally
                {
                    CommitTransaction(nameof(UpdateNodes));
                }
            }
        }


        /// <summary>
        /// Technical Disposal of the reference.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released.
            if (!disposing) return;
            // remove all bindings
            cellServices.DeviceControllersChanged -= OnDeviceControllersChanged;
            cellServices.PhysicalObjectsChanged -= OnPhysicalObjectsChanged;
            cellServices.OnlineControllersChanged -= OnOnlineControllersChanged;
            cellServices.CellActiveDevicesChanged -= OnActiveDevicesChanged;
            cellServices.GeometricChanged -= OnGeometricChanged;
            temporaryLinks.CollectionChanged -= OnTemporaryLinksCollectionChanged;
            cellServices.RoboTeamsChanged -= OnRoboTeamsChanged;

            // Clearing cellServices makes a pending NotLoadedCellControllersQueried callback
            // return early; clearing CurrentCell stops QueryNotLoadedCellControllers and makes
            // Layout return null.
            cellServices = null;
            CurrentCell = null;
            domainObjectAbstraction.RemoveBindings();
            // Nodes and wires are disposed before the collections and lookup dictionaries are
            // cleared.
            foreach (NodeViewModel node in allNodes) node.Dispose();
            foreach (WireViewModel wire in allLinks) wire.Dispose();

            loadedNodes.Clear();
            loadedLinks.Clear();
            allNodes.Clear();
            allLinks.Clear();
            temporaryLinks.Clear();

            atomsServices = null;
            commandProvider = null;
            logger = null;
            synchronizeInvoker = null;
        }

        /// <summary>
        /// A from node that is already a controller leaves the pair as it is; otherwise, if the to
        /// node is a controller, the two are swapped. Example: (machine, controller) becomes
        /// (controller, machine), while (machine, semaphore) stays unchanged.
        /// </summary>
        private static void OrderFromToLink(ref NodeViewModel fromNode, ref NodeViewModel toNode)
        {
            NodeViewModel cachedFromNode = fromNode;
            if (fromNode is DeviceControllerNodeViewModel)
                return;

            if (toNode is DeviceControllerNodeViewModel)
            {
                fromNode = toNode;
                toNode = cachedFromNode;
            }
        }

        /// <summary>
        /// A null controller gives false. A null or whitespace firmware version runs the options
        /// command with the controller and true; the result is true unless that throws, with
        /// cancellation giving false silently and any other exception logged first.
        /// </summary>
        private bool HasValidFirmwareVersion(IDeviceController deviceController)
        {
            if (deviceController == null)
                return false;

            try
            {
                if (string.IsNullOrWhiteSpace(deviceController.FirmwareVersion))
                {
                    commandManager.GetCommandInfo("BelneVel.SetControllerOptions").Command.Execute(
                        null,
                        new object[] { deviceController, true });
                }

                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
                return false;
            }
        }
        /// <summary>
        /// Adds the node for the given domain object.
        /// </summary>
        /// <param name="obj">The atom.</param>
        private void AddNode(object obj)
        {
            // ip stays empty except for device controllers, so only controller addresses are
            // registered with the device watcher.
            string ip = string.Empty;
            NodeViewModel node = null;
            if (obj is IRobotsNetwork)
            {
                IRobotsNetwork robotArmsNetwork = (IRobotsNetwork)obj;
                // A robots network node is hidden while the network has no controllers.
                node = new RobotsNetworkNodeViewModel(this, robotArmsNetwork, GroupsVisible)
                {
                    IsVisible = robotArmsNetwork.Controllers.Count > 0
                };
            }
            else if (obj is IRoboTeam)
            {
                node = new RoboTeamNodeViewModel(this, (IRoboTeam)obj, GroupsVisible, SemaphoresVisible);
            }
            else if (obj is IDeviceController)
            {
                IDeviceController deviceController = (IDeviceController)obj;
                node = new DeviceControllerNodeViewModel(this, deviceController, onlineDevices, ResourceService, cellServices);
                ip = deviceController.BaseAddress;
            }
            else if (obj is IKinematicMachine)
            {
                node = new KinematicMachineNodeViewModel(this, (IKinematicMachine)obj);
            }
            else if (obj is ISemaphore)
            {
                node = new SemaphoreNodeViewModel(this, (ISemaphore)obj);
            }
            else if (obj is SharedSmartPad)
            {
                node = new SmartPadNodeViewModel(this, (SharedSmartPad)obj);
            }

            // Objects of any other type get no node and are skipped.
            if (node == null)
            {
                return;
            }

            // Dictionary.Add throws on a duplicate key; both callers check the key from
            // NodeViewModel.GetKey before calling.
            loadedNodes.Add(node.Key, node);
            allNodes.Add(node);

            if (!string.IsNullOrEmpty(ip))
            {
                onlineDevices.AllDeviceWatcher.AddMonitoringAddress(ip);
            }
        }


        /// <summary>
        /// Creates an 'add'-command and executes it.
        /// </summary>
        /// <param name="deviceInfo">The device info.</param>
        private void AddOnlineDeviceControllerToProject(FullDeviceInfo deviceInfo)
        {
            commandProvider.GetCommand<IAddOnlineDeviceControllerToCellCommand>().Execute(deviceInfo);
        }

        /// <summary>
        /// Adds the <see cref="WireViewModel"/>.
        /// </summary>
        /// <param name="wire">The connection wire.</param>
        private void AddWire(WireViewModel wire)
        {
            // The first wire registered under an Id is kept; a later wire with the same Id is
            // ignored.
            if (loadedLinks.ContainsKey(wire.Id))
            {
                return;
            }

            loadedLinks.Add(wire.Id, wire);
            allLinks.Add(wire);
        }

        /// <summary>
        /// Attaches the controller to semaphore.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="semaphore">The semaphore.</param>
        private void AttachControllerToSemaphore(IDeviceController controller, ISemaphore semaphore)
        {
            // Appends the controller to the end of the priority list unless it is already there;
            // if the semaphore has no master yet, this controller becomes the master, which is set
            // after the transaction has ended.
            if (semaphore.PriorityList.Contains(controller))
            {
                return;
            }
            using (OsTrans openTransaction = new OsTrans(semaphore))
            {
                semaphore.PriorityList.Add(controller);
                openTransaction.EndUpdate();
            }

            if (semaphore.Master == null)
            {
                semaphore.Master = controller;
            }
        }

        /// <summary>
        /// Creates a link between the controllers.
        /// </summary>
        /// <param name="type">Type of the connecting wire.</param>
        /// <param name="controller1">The controller1.</param>
        /// <param name="controller2">The controller2.</param>
        private void CreateLink(WireType type, IDeviceController controller1, IDeviceController controller2)
        {
            // Acts only for SmartPadToController and only when both controllers belong to the same
            // non-null team; it then enables the team's shared pendant.
            if (type != WireType.SmartPadToController)
            {
                return;
            }

            if (controller1.Team == null || controller1.Team != controller2.Team)
            {
                return;
            }

            controller1.Team.IsSharedPendantDisabled = false;
        }

        /// <summary>
        /// Creates a link between machine and controller.
        /// </summary>
        /// <param name="type">Type of the connecting wire.</param>
        /// <param name="controller">The source controller.</param>
        /// <param name="machine">The target machine.</param>
        private void CreateLink(WireType type, IDeviceController controller, IKinematicMachine machine)
        {
            if (type != WireType.ControllerToMachine)
            {
                return;
            }

            // Looks up the option the machine requires; when there is one and the controller lacks
            // it, the add-option command runs with a dialog behaviour, and cancelling it aborts
            // the link.
            IOptionDescription optionDescription = machine.GetOptionDescriptionFromActiveDevice(atomsServices.GetService<IObjectStore>());
            if (optionDescription != null && !CheckIfOptionIsInDeviceController(optionDescription, controller))
            {
                IAddOptionCommand command = commandProvider.GetCommand<IAddOptionCommand>();
                AddOptionCommandDialogBehavior commandDialogBehavior =
                    new AddOptionCommandDialogBehavior(atomsServices.GetService<IObjectStore>(), controller, atomsServices.GetService<IProgress>());
                try
                {
                    command.Execute(controller, optionDescription, commandDialogBehavior);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
            // Checked again after the add-option step: the machine is attached when no option is
            // required or the option is now present; otherwise a warning names the machine, the
            // option identifier and its minimum version in three parts, e.g. "8.6.1".
            if (optionDescription == null || CheckIfOptionIsInDeviceController(optionDescription, controller))
            {
                // Try to add the machine even if the option could not be found - maybe the option is implicit
                commandProvider.GetCommand<IAddActiveDeviceToControllerCommand>().Execute(controller, machine);
            }
            else
            {
                MessageLogger.WriteWarning("General", null, () => Properties.Resources.ErrorLinkActiveDeviceOptionNotFound,
                    machine.DefaultName(), optionDescription.Identifier, optionDescription.MinVersion.NormalizeVersion().ToString(3));
            }
        }

        /// <summary>
        /// Checks if the <see cref="IOptionDescription"/> is in the <see cref="IDeviceController"/> 
        /// </summary>
        /// <param name="option">The option which gets checked</param>
        /// <param name="deviceController">The controller which should have the option</param>
        /// <returns></returns>
        private bool CheckIfOptionIsInDeviceController(IOptionDescription option, IDeviceController deviceController)
        {
            if (option == null)
            {
                return false;
            }
            // An option matches only when both its identifier and its minimum version equal those
            // of the requested option.
            return deviceController.Options.FirstOrDefault(o => o.Identifier == option.Identifier
                                                                && o.MinVersion == option.MinVersion) != null;
        }

        /// <summary>
        /// Creates a link between the two machines.
        /// </summary>
        /// <param name="type">Type of the connecting wire.</param>
        /// <param name="machine1">The first machine.</param>
        /// <param name="machine2">The second machine.</param>
        private void CreateLink(WireType type, IKinematicMachine machine1, IKinematicMachine machine2)
        {
            // Passes machine2 before machine1, the same order GetLinkingOptions uses for its
            // CanAttachToFlange and CanCoupleMathematically checks; other wire types do nothing.
            switch (type)
            {
                case WireType.AttachedToFlange:
                    commandProvider.GetCommand<IDefineMotionRelationCommand>().AttachToFlange(machine2, machine1);
                    break;
                case WireType.CoupledMathematically:
                    commandProvider.GetCommand<IDefineMotionRelationCommand>().CoupleMathematically(machine2, machine1);
                    break;
            }
        }

        /// <summary>
        /// Creates a link between the controller and a semaphore.
        /// </summary>
        /// <param name="type">Type of the connecting wire.</param>
        /// <param name="controller">The controller.</param>
        /// <param name="semaphore">The semaphore.</param>
        private void CreateLink(WireType type, IDeviceController controller, ISemaphore semaphore)
        {
            // Other wire types do nothing; semaphore links go through AttachControllerToSemaphore,
            // which skips controllers already listed.
            if (type == WireType.SemaphoreToController)
            {
                AttachControllerToSemaphore(controller, semaphore);
            }
        }

        /// <summary>
        /// Executes the delete command for the deviceController.
        /// </summary>
        /// <param name="deviceController">The deviceController to delete</param>
        private void DeleteDeviceController(IDeviceController deviceController)
        {
            // A controller in a team is only marked out of date; GetObjectsToLoad then leaves out
            // machines whose controller is out of date, and GetLinkingOptions offers no links for
            // it.
            if (deviceController.Team != null)
            {
                // No command because menu is not available; in addition the controller is moved to the team area!
                deviceController.IsOutOfDate = true;
                return;
            }
            IDeleteDeviceControllerCommand deleteCommand = commandProvider.GetCommand<IDeleteDeviceControllerCommand>();
            deleteCommand.DeviceController = deviceController;
            deleteCommand.Execute();
        }

        /// <summary>
        /// Executes the delete command for the kinematicMachine.
        /// </summary>
        /// <param name="kinematicMachine">The kinematicMachine to delete</param>
        private void DeleteKinematicMachine(IKinematicMachine kinematicMachine)
        {
            IDeleteKinematicMachineCommand deleteCommand = commandProvider.GetCommand<IDeleteKinematicMachineCommand>();
            deleteCommand.Machine = kinematicMachine;
            deleteCommand.Execute();
        }

        /// <summary>
        /// Executes the delete command for the semaphore.
        /// </summary>
        /// <param name="semaphore">The semaphore to delete</param>
        private void DeleteSemaphore(ISemaphore semaphore)
        {
            // Removed directly on the domain object, without a command.
            semaphore.Remove();
        }

        private void DetachControllerFromSemaphore(ISemaphore semaphore, IDeviceController controller)
        {
            // Used for deleted semaphore wires; the command receives the controller first, then
            // the semaphore.
            commandProvider.GetCommand<IRemoveSemaphoreReferencesCommand>().Execute(controller, semaphore);
        }

        private void DeleteRoboTeam(IRoboTeam roboTeam)
        {
            // Removal goes through the command with the team set as a property before Execute.
            IRemoveRoboTeamCommand deleteCommand = commandProvider.GetCommand<IRemoveRoboTeamCommand>();
            deleteCommand.RoboTeam = roboTeam;
            deleteCommand.Execute();
        }

        private void DeleteRobotsNetwork(IRobotsNetwork robotsNetwork)
        {
            // Removal goes through the command with the network set as a property before Execute.
            IRemoveRobotsNetworkCommand deleteCommand = commandProvider.GetCommand<IRemoveRobotsNetworkCommand>();
            deleteCommand.RobotsNetwork = robotsNetwork;
            deleteCommand.Execute();
        }

        /// <summary>
        /// Deactivates the <see cref="IRoboTeam.IsSharedPendantDisabled"/> of a <see cref="SmartPadNodeViewModel"/>.
        /// </summary>
        /// <param name="node"></param>
        private static void DisableSharedPendant(SmartPadNodeViewModel node)
        {
            // Turns off the team's shared pendant only when the team has no motion relations
            // across controllers; otherwise a message box explains why and nothing changes.
            IRoboTeam team = node.RoboTeam;
            if (team == null) return;

            if (!team.HasControllerCrossMotionRelations())
                team.IsSharedPendantDisabled = true;
            else
                LandaliaMessageBox.Show(Properties.Resources.ControllerCrossMotionRelationsNoSharedPendantDeactivation,
                                    TheApplication.ProductName, MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Describes ExecuteMethod of the addDeviceControllerCommand
        /// </summary>
        /// <param name="controller">The device controller.</param>
        /// <param name="isOutOfDate">will the device controller added to the team area or cell </param>
        /// <param name="roboTeam">The Roboter team(optional)</param>
        private void ExecuteAddDeviceControllerCommand(IDeviceController controller, bool isOutOfDate, IRoboTeam roboTeam)
        {
            // Without a team the controller is added to the cell only; with one it is added to the
            // cell and the team in a single command.
            if (roboTeam == null)
            {
                commandProvider.GetCommand<IAddDeviceControllerToCellCommand>().Execute(controller, isOutOfDate);
                return;
            }
            commandProvider.GetCommand<IAddDeviceControllerToCellAndTeamCommand>().Execute(controller, isOutOfDate, roboTeam);
        }

        /// <summary>
        /// Describes ExecuteMethod of the addKinematicMachineCommand (it adds an machine to the cell but not to a device controller)
        /// </summary>
        /// <param name="machine">The kinematic machine.</param>
        private void ExecuteAddKinematicMachineCommand(IKinematicMachine machine)
        {
            commandProvider.GetCommand<IAddPhysicalObjectToCellCommand>().Execute(machine);
        }

        /// <summary>
        /// Describes ExecuteMethod of the addKinematicMachine command (in this methods it adds an machine to a device controller)
        /// </summary>
        /// <param name="machine">The kinematic machine.</param>
        /// <param name="controller">The controller.</param>
        private void ExecuteAddKinematicMachineToControllerCommand(IActiveDevice machine, IDeviceController controller)
        {
            // After the machine is added, importing the source controller's configuration is
            // offered only when the machine came with a controller that is a catalog object.
            IAddKinematicMachineToControllerCommand command = commandProvider.GetCommand<IAddKinematicMachineToControllerCommand>();
            command.Execute(controller, machine, new AddOptionCommandDialogBehavior(atomsServices.GetService<IObjectStore>(),
                controller, atomsServices.GetService<IProgress>()));

            IDeviceController machineTemplateController = machine.Controller;
            bool isImport = machineTemplateController != null &&
                atomsServices.ObjectStore.DomainObjectManager.IsCatalogObject(machineTemplateController);
            // The device actually placed under the controller is read from the command's
            // AddedDevice and used for the prompt, the import mode and the log message.
            IActiveDevice addedMachine = command.AddedDevice;

            if (isImport)
            {
                // Import configuration if it is an import from the project tree (not from control cell)
                if (MessageBox.Show(string.Format(Properties.Resources.AskUserToImportDeviceConfig,
                        addedMachine.DefaultName()), System.Windows.Forms.Application.ProductName,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    ControllerProConOSHandler proConOsDataHandler = new ControllerProConOSHandler();
                    // ProConOS data is merged only if both the template controller and the target
                    // controller have the ProConOS option.
                    bool containsProConOs = proConOsDataHandler.HasProConOSOption(machineTemplateController) &&
                                            proConOsDataHandler.HasProConOSOption(controller);
                    ISyritiaFdtContainer fdtContainer = atomsServices.GetService<ISyritiaFdtContainer>();
                    IFdtMediator2 mediator = atomsServices.GetService<IFdtMediator2>();
                    IImportProfinetDeviceStackDialogLauncher launcher = new ImportProfinetDeviceStackDialogLauncher(
                        PartialProjectProfinetDeviceStackHelper.GetProfinetDeviceStackImportMode(addedMachine));

                    // The DTM tree of the template controller is built with the injected or lazily
                    // created DtmTreeBuilder, before the transaction opens.
                    IDtmTreeNode dtmTreeNode =
                        DtmTreeBuilder.CreateDtmTree(machineTemplateController, mediator, fdtContainer, launcher);

                    bool configurationImported;

                    // The configuration merge and the optional ProConOS merge share one
                    // transaction; a success message is logged only when Merge reports that a
                    // configuration was imported.
                    using (OsTrans transaction = new OsTrans(atomsServices.ObjectStore, "ImportingConfiguration"))
                    {
                        ControllerConfigurationHandler configurationHandler = new ControllerConfigurationHandler(
                            mediator, fdtContainer, new OffsetControlLauncher());
                        configurationImported = configurationHandler.Merge(dtmTreeNode, machineTemplateController, controller, atomsServices.ObjectStore, containsProConOs);
                        if (containsProConOs)
                        {
                            proConOsDataHandler.MergeProConOSData(machineTemplateController, controller);
                        }

                        transaction.EndUpdate();
                    }

                    if (configurationImported)
                    {
                        logger.Info("ConfigurationForDeviceImported", new object[] { addedMachine.DefaultName() });
                    }
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="DomainObject"/>s which should be loaded to create the data model.
        /// </summary>
        private IEnumerable<object> GetObjectsToLoad()
        {
            // Per robots network this yields the network, its teams and, while semaphores are
            // visible, each team's semaphores plus a SharedSmartPad per team using a shared
            // pendant; then all cell controllers and the kinematic machines without a controller
            // or with one not out of date.
            List<object> loadList = new List<object>(20);
            foreach (IRobotsNetwork robotsNetwork in CurrentCell.RobotNetworks)
            {
                loadList.Add(robotsNetwork);
                loadList.AddRange(robotsNetwork.RoboTeams);

                if (semaphoresVisible)
                {
                    foreach (IRoboTeam team in robotsNetwork.RoboTeams)
                    {
                        // These lists are bound to the domain object abstraction, whose
                        // DataChanged event this class answers with an Update.
                        domainObjectAbstraction.BindDomainList(team, team.Semaphores);
                        foreach (ISemaphore semaphore in team.Semaphores)
                        {
                            domainObjectAbstraction.BindDomainList(semaphore, semaphore.PriorityList);
                            loadList.Add(semaphore);
                        }

                        if (team.IsSharedPendantUsed())
                        {
                            // A new SharedSmartPad is created on every load; its node survives
                            // only if NodeViewModel.GetKey gives the new wrapper the same key as
                            // before.
                            loadList.Add(new SharedSmartPad(team));
                        }
                    }
                }
            }

            loadList.AddRange(CurrentCell.DeviceControllers);
            loadList.AddRange(CurrentCell.PhysicalObjects.OfType<IKinematicMachine>().Where(k =>
                k.Controller == null || !k.Controller.IsOutOfDate));

            return loadList;
        }

        /// <summary>
        /// Gets the left and right side in which direction the link is required
        /// </summary>
        /// <param name="controller">The from node</param>
        /// <param name="semaphore">The to node</param>
        /// <returns></returns>
        private ICollection<LinkingOption> GetLinkingOptions(IDeviceController controller, ISemaphore semaphore)
        {
            // No option for an out-of-date controller, for a controller already in the priority
            // list, or when the semaphore's parent is not the controller's team.
            if (controller.IsOutOfDate) return null;
            if (semaphore.PriorityList.Contains(controller)) return null;
            if (semaphore.Parent as IRoboTeam != controller.Team) return null;
            return new List<LinkingOption>()
            {
                new LinkingOption(WireType.SemaphoreToController, Properties.Resources.WorkspaceToMachine)
            };
        }

        /// <summary>
        /// Gets the possible linking options for the given controller and machine.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="machine">The machine.</param>
        private ICollection<LinkingOption> GetLinkingOptions(IDeviceController controller, IKinematicMachine machine)
        {
            // Only a machine without a controller can be linked to a controller that is not out of
            // date, and a controller holds at most one robot: linking a robot to a controller that
            // already has one yields no option.
            if (controller.IsOutOfDate || machine.Controller != null)
            {
                return null;
            }

            if (machine.IsRobot && controller.ActiveDevices.OfType<IKinematicMachine>().Any(k => k.IsRobot)) return null;

            return new List<LinkingOption>()
            {
                new LinkingOption(WireType.ControllerToMachine, Properties.Resources.ControllerToMachine)
            };
        }

        /// <summary>
        /// Gets the possible linking options for the given controllers.
        /// </summary>
        /// <param name="controller1">The a controller.</param>
        /// <param name="controller2">The another controller.</param>
        /// <remarks>
        /// Only possible for controllers which are out of the team.
        /// </remarks>
        private ICollection<LinkingOption> GetLinkingOptions(IDeviceController controller1, IDeviceController controller2)
        {
            // Requires two distinct controllers, neither out of date, in the same non-null team
            // whose shared pendant is not yet in use; the single option enables the shared
            // pendant.
            if (controller1.IsOutOfDate || controller2.IsOutOfDate || controller1.Team != controller2.Team || controller1.Team == null)
            {
                return null;
            }

            if (controller1.Equals(controller2)) return null;
            if (controller1.Team.IsSharedPendantUsed()) return null;

            return new List<LinkingOption>()
            {
                new LinkingOption(WireType.SmartPadToController, Properties.Resources.ActivateSharedPendant, true)
            };
        }

        /// <summary>
        /// Gets the possible linking options for the given machines.
        /// </summary>
        /// <param name="machine1">The a machine.</param>
        /// <param name="machine2">The another machine.</param>
        private ICollection<LinkingOption> GetLinkingOptions(IKinematicMachine machine1, IKinematicMachine machine2)
        {
            // Both capabilities are checked with machine2 first; a flange option is labelled for a
            // robot or a tool by machine1.IsRobot, and a coupling option says whether it also
            // activates the shared pendant, giving at most two options.
            IDefineMotionRelationCommand command = commandProvider.GetCommand<IDefineMotionRelationCommand>();
            bool attachToFlange = command.CanAttachToFlange(machine2, machine1);
            bool coupleMathematically = command.CanCoupleMathematically(machine2, machine1);
            if (!attachToFlange && !coupleMathematically) return null;

            List<LinkingOption> linkingOptions = new List<LinkingOption>(2);
            if (attachToFlange)
            {
                if (machine1.IsRobot)
                    linkingOptions.Add(new LinkingOption(WireType.AttachedToFlange,
                        string.Format(Properties.Resources.AttachRobotToFlange,
                            machine1.DisplayName, machine2.DisplayName), true));
                else
                    linkingOptions.Add(new LinkingOption(WireType.AttachedToFlange,
                        string.Format(Properties.Resources.AttachToolToRobotFlange,
                            machine1.DisplayName, machine2.DisplayName), true));
            }

            if (coupleMathematically)
            {
                if (!CheckForSharedPendantActivation(machine1, machine2))
                {
                    linkingOptions.Add(new LinkingOption(WireType.CoupledMathematically,
                        string.Format(Properties.Resources.CoupleMathematically,
                            machine1.DisplayName, machine2.DisplayName), true));
                }
                else
                {
                    linkingOptions.Add(new LinkingOption(WireType.CoupledMathematically,
                        string.Format(Properties.Resources.CoupleMathematicallyAndActivateSharedPendant,
                            machine1.DisplayName, machine2.DisplayName), true));
                }
            }

            return linkingOptions;
        }

        /// <summary>
        /// True only when machine1's controller is in a team not yet using a shared pendant and
        /// machine2 has a different controller. Example: machines on controllers A and B of such a
        /// team give true; both on A give false.
        /// </summary>
        private static bool CheckForSharedPendantActivation(IKinematicMachine machine1, IKinematicMachine machine2)
        {
            IRoboTeam team = machine1.Controller?.Team;
            if (team == null) return false;
            if (team.IsSharedPendantUsed()) return false;
            if (Equals(machine1.Controller, machine2.Controller)) return false;

            return true;
        }

        /// <summary>
        /// Gets the loaded machine nodes of the given device controller.
        /// </summary>
        private IEnumerable<KinematicMachineNodeViewModel> GetMachines(IDeviceController deviceController)
        {
            // Yields nodes only for active devices loaded as kinematic machine nodes; other
            // devices, or devices without a node, are skipped.
            if (deviceController.ActiveDevices == null)
            {
                yield break;
            }

            foreach (IActiveDevice activeDevice in deviceController.ActiveDevices)
            {
                KinematicMachineNodeViewModel machineNode = FindNodeViewModel(activeDevice) as KinematicMachineNodeViewModel;
                if (machineNode != null)
                {
                    yield return machineNode;
                }
            }
        }

        private IEnumerable<WireViewModel> GetMotionMasterConnections(IKinematicMachine machine,
            KinematicMachineNodeViewModel machineNode)
        {
            // Yields one coupling wire from the machine's node to each master that has a loaded
            // machine node.
            if (machine.MotionMasters == null)
            {
                yield break;
            }

            foreach (IKinematicMachine master in machine.MotionMasters)
            {
                KinematicMachineNodeViewModel masterNode = FindNodeViewModel(master) as KinematicMachineNodeViewModel;
                if (masterNode != null)
                {
                    yield return new MathematicallyCoupleWireViewModel(machineNode, masterNode, toolBaseManagement);
                }
            }
        }

        /// <summary>
        /// Gets the wires to be loaded..
        /// </summary>
        private IEnumerable<WireViewModel> GetWiresToLoad()
        {
            // Controller nodes are collected once and reused for every lookup below while the
            // wires are produced lazily.
            List<DeviceControllerNodeViewModel> deviceControllerNodes = allNodes.OfType<DeviceControllerNodeViewModel>().ToList();

            foreach (DeviceControllerNodeViewModel dcNode in deviceControllerNodes)
            {
                IEnumerable<KinematicMachineNodeViewModel> machinesOfController = GetMachines(dcNode.DeviceController);
                foreach (KinematicMachineNodeViewModel machineNode in machinesOfController)
                {
                    IKinematicMachine machine = machineNode.KinematicMachine;
                    IKinematicMachine parentKinematic = null;
                    if (machine.Controller != null)
                    {
                        parentKinematic = machine.GetParentKinematic();
                    }

                    // A machine with a parent kinematic gets a flange wire from the parent instead
                    // of a controller wire; if the parent has no loaded node, it gets neither,
                    // only its coupling wires.
                    if (parentKinematic != null)
                    {
                        NodeViewModel parentKinematicNode = FindNodeViewModel(parentKinematic);
                        if (parentKinematicNode != null)
                        {
                            yield return new WireViewModel(parentKinematicNode, machineNode, WireType.AttachedToFlange);
                        }
                    }
                    else
                    {
                        yield return new WireViewModel(dcNode, machineNode, WireType.ControllerToMachine);
                    }

                    foreach (WireViewModel masterWire in GetMotionMasterConnections(machine, machineNode))
                    {
                        yield return masterWire;
                    }
                }
            }

            if (SemaphoresVisible)
            {
                foreach (SemaphoreNodeViewModel semaphoreNode in allNodes.OfType<SemaphoreNodeViewModel>())
                {
                    foreach (IDeviceController loadedController in semaphoreNode.Semaphore.PriorityList)
                    {
                        IDeviceController deviceController = loadedController;
                        // Only controllers in the priority list that have a loaded node get a
                        // semaphore wire.
                        DeviceControllerNodeViewModel controller = deviceControllerNodes.FirstOrDefault(c => c.DeviceController == deviceController);
                        if (controller != null)
                        {
                            yield return new SemaphoreWireViewModel(semaphoreNode, controller, WireType.SemaphoreToController);
                        }
                    }
                }
            }

            foreach (SmartPadNodeViewModel smartPadNodeViewModel in allNodes.OfType<SmartPadNodeViewModel>())
            {
                foreach (IDeviceController loadedController in smartPadNodeViewModel.RoboTeam.Controllers)
                {
                    IDeviceController deviceController = loadedController;
                    // One smart pad wire per team controller that has a loaded node.
                    DeviceControllerNodeViewModel controller = deviceControllerNodes.FirstOrDefault(c => Equals(c.DeviceController, deviceController));
                    if (controller != null)
                    {
                        yield return new SmartPadWireViewModel(smartPadNodeViewModel, controller);
                    }
                }
            }

            // New wire objects are made on each pass; AddWire keeps any loaded wire with the same
            // Id.
            foreach (TemporaryLink link in temporaryLinks)
            {
                yield return new WireViewModel(link.FromNode, link.ToNode, WireType.Temporary);
            }
        }

        /// <summary>
        /// Called from a background thread after the online controllers query returned.
        /// </summary>
        /// <param name="ar">The asynchronous result.</param>
        private void NotLoadedCellControllersQueried(IAsyncResult ar)
        {
            // The busy flag is cleared first so a new query can start, even when this result is
            // discarded after disposal.
            lock (syncObj)
            {
                isQueryingNotLoaded = false;
            }
            if (cellServices == null)
            {
                return;
            }
            // Completes the asynchronous call and hands the list synchronously to the invoker's
            // thread, where RefreshOnlineControllers edits the node collections.
            IList<IOnlineDeviceController> controllers = cellServices.EndGetOnlineControllers(ar);
            synchronizeInvoker.Invoke(new Action<IEnumerable<IOnlineDeviceController>>(RefreshOnlineControllers), new object[] { controllers });
        }

        /// <summary>
        /// Fires when the collection of active devices has an changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ControllerChildsChangedEventArgs{IActiveDevice}"/> instance containing the event data.</param>
        private void OnActiveDevicesChanged(object sender, BelneVel.AtomsServices.Interfaces.DeviceControllerServices.ControllerChildsChangedEventArgs<IActiveDevice> e)
        {
            // Reacts to reset, delete, add and item change; any other list change, such as a move,
            // is ignored.
            if (e.ListChangedType != ListChangedType.Reset && e.ListChangedType != ListChangedType.ItemDeleted &&
                e.ListChangedType != ListChangedType.ItemAdded && e.ListChangedType != ListChangedType.ItemChanged)
            {
                return;
            }
            Update();
        }

        /// <summary>
        /// Fires when the collection of device controllers has an changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DeviceControllersChangedEventArgs{IDeviceController}"/> instance containing the event data.</param>
        private void OnDeviceControllersChanged(object sender, DeviceControllersChangedEventArgs<IDeviceController> e)
        {
            ListChangedType change = e.ListChangedType;
            // Unlike active devices, item changes here do not refresh; only add, delete and reset
            // do.
            if (change != ListChangedType.ItemDeleted && change != ListChangedType.ItemAdded &&
                change != ListChangedType.Reset)
            {
                return;
            }
            Update();
        }

        /// <summary>
        /// Fires when changes regarding <see cref="DataAbstraction"/> happens. This handler register the changes in the diagram.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ChangedEventArgs"/> instance containing the event data.</param>
        private void OnDomainObjectAbstractionDataChanged(object sender, ChangedEventArgs e)
        {
            // Reference changes are ignored; any other change refreshes without starting a
            // controller query.
            if (e.ChangeType == ChangeType.DomainReference)
            {
                return;
            }
            Update(queryNotLoadedControllers: false);
        }

        /// <summary>
        /// Fires when changes happend to elements of geometric type - which may affect link view.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="global::System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
        private void OnGeometricChanged(object sender, ListChangedEventArgs e)
        {
            // Every geometric change refreshes nodes and links, without a controller query.
            Update(queryNotLoadedControllers: false);
        }

        private void OnOnlineControllersChanged(object sender, EventArgs e)
        {
            // Only the online-controller query is repeated; cell nodes and links are not refreshed
            // here.
            QueryNotLoadedCellControllers();
        }

        /// <summary>
        /// Fires when the collection of physical objects has an changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PhysicalObjectsChangedEventArgs{Machine}"/> instance containing the event data.</param>
        private void OnPhysicalObjectsChanged(object sender, PhysicalObjectsChangedEventArgs<IPhysicalObject> e)
        {
            ListChangedType changeType = e.ListChangedType;
            // Only add, delete and reset refresh; item changes of physical objects are ignored.
            if (changeType == ListChangedType.ItemDeleted || changeType == ListChangedType.ItemAdded ||
                changeType == ListChangedType.Reset)
            {
                Update();
            }
        }

        /// <summary>
        /// Raised when the collection of robot teams changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DomainObjectsListChangedEventArgs{RoboTeam}"/> instance containing the event data.</param>
        private void OnRoboTeamsChanged(object sender, DomainObjectsListChangedEventArgs<IRoboTeam> e)
        {
            // Any change to the team list triggers a full Update.
            Update();
        }

        private void OnTemporaryLinksCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Rebuilds wires on any change, unless SuppressUpdate makes UpdateLinks return early.
            UpdateLinks();
        }

        /// <summary>
        /// Handles online controllers only: adds nodes for new keys and removes online-controller
        /// nodes absent from the result, leaving all other nodes untouched; it does not check
        /// SuppressUpdate.
        /// </summary>
        private void RefreshOnlineControllers(IEnumerable<IOnlineDeviceController> controllers)
        {
            try
            {
                StartTransaction(nameof(RefreshOnlineControllers));
                HashSet<string> loadedNodeIds = new HashSet<string>();
                lock (modifyingListSync)
                {
                    foreach (IOnlineDeviceController onlineController in controllers)
                    {
                        string nodeKey = NodeViewModel.GetKey(onlineController);
                        if (!loadedNodes.ContainsKey(nodeKey))
                        {
                            AddNode(onlineController);
                        }
                        loadedNodeIds.Add(nodeKey);
                    }

                    for (int i = allNodes.Count - 1; i >= 0; i--)
                    {
                        NodeViewModel node = allNodes[i];
                        if (!(node.DomainObject is IOnlineDeviceController) || loadedNodeIds.Contains(node.Id))
                        {
                            continue;
                        }

                        node.Dispose();
                        loadedNodes.Remove(node.Id);
                        allNodes.RemoveAt(i);
                    }
                }
            }
            finally
            {
                CommitTransaction(nameof(RefreshOnlineControllers));
            }
        }

        private void UpdateDeviceController(IDeviceController deviceController, DeviceInfo deviceInfo)
        {
            // Copies the address and identifier into the controller, and the cell identifier into
            // its parent when that parent is a cell, all in one transaction.
            using (OsTrans openTransaction = new OsTrans(atomsServices.ObjectStore, "Update DeviceController"))
            {
                deviceController.BaseAddress = deviceInfo.BaseAddress;
                deviceController.Identifier = deviceInfo.Id;
                if (deviceController.Parent is ICell cell)
                {
                    cell.Identifier = deviceInfo.CellId;
                }
                openTransaction.EndUpdate();
            }
        }
    }
}
