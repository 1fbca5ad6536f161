/*
 * Keeps a graph diagram model of a device controller's cabinet (component, drive, conveyor,
 * fieldbus and coupling-group nodes, plus the wires between them) in step with the domain model,
 * and turns diagram edits back into domain changes. Each rebuild runs through Refresh, which first
 * syncs nodes (RefreshNodesInternal) and then links (RefreshLinksInternal). Both compare what is
 * shown with what the filter lets through, keep matches, create missing view models and drop the
 * rest. Diagram edits (drawing, moving or deleting links, deleting nodes) and coupling commands
 * change connections or coupling-group ids inside controller transactions, then request a refresh
 * and fire the changed trigger. Controller, property and timer events also request refreshes, and
 * Dispose detaches the event handlers.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
	using Syritia.Components;
	using static Syritia.ObjectStore.ObjectStoreExtensions;
	using Syritia.UIFramework;
	using JetBrains.Annotations;
	using BelneVel.AFApplicationCore;
	using BelneVel.Atoms;
	using BelneVel.Atoms.Device;
	using BelneVel.Atoms.Kinematic;
	using BelneVel.Atoms.KinematicMachine;
	using BelneVel.Atoms.PhysicalObject;
	using BelneVel.AtomsServices;
	using BelneVel.AtomsServices.Commands;
	using BelneVel.AtomsServices.Interfaces;
	using BelneVel.AtomsServices.Interfaces.CellServices;
	using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
	using BelneVel.AtomsServices.PropertiesRootNotification;
	using BelneVel.AtomsServicesInterfaces;
	using BelneVel.CoreUtil;
	using BelneVel.CoreUtil.Logging;
	using BelneVel.CoreUtil.Windows.Input;
	using BelneVel.MadaConfiguration.Connections;
	using BelneVel.MadaConfiguration.Interfaces;
	using BelneVel.MadaConfiguration.KrcTypes;
	using BelneVel.MadaConfiguration.WorkVisual.Triggers;
	using BelneVel.MadaConfiguration.WorkVisual.View;
	using BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration;
	using Northwoods.GoXam.Model;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using System.Timers;

	/// <summary>
	/// Diagram model whose node keys are the string Id of each NodeViewModel and whose links are
	/// Wire objects; AllNodes and AllLinks are the live sources the diagram binds to.
	/// </summary>
	public class CabinetConfigurationViewModel : GraphLinksModel<NodeViewModel, string, string, Wire>, IDisposable
	{
		private readonly MadaConfigurationComponentWorkVisual component;
		private readonly IDeviceControllerServices deviceControllerServices;
		private readonly DriveConfigurationFilter filter;
		/// <summary>
		/// Token from registering on the simulation property path; Dispose hands it back to
		/// unregister OnSimulationChanged.
		/// </summary>
		private readonly RegistrationToken simulationUnregisterToken;
		private readonly RelayCommand viewComponentProposalsCommand;
		/// <summary>
		/// Coalesces refresh requests and owns the UpdateEnabled flag; its RefreshRequested event
		/// is the only route into the private Refresh besides Reconnect.
		/// </summary>
		private readonly RefreshManager refreshManager;
		/// <summary>
		/// Created lazily by the ConnectionManager getter from the services factory and then reused
		/// for this controller.
		/// </summary>
		private IMadaConnectionManager connectionManager;
		private ICommand createCouplingGroupCommand;
		private ICommand disableCouplingCommand;
		private ICommand dontKeepSelectedConnectionsCommand;
		private ICommand enableCouplingCommand;
		private ICommand keepSelectedConnectionsCommand;
		private IOutputWindow logger;
		private ICommand removeCouplingGroupCommand;

		/// <summary>
		/// Null checks cover every argument except component, which is dereferenced straight away.
		/// The steps run in order: the node and link collections are created before they are set as
		/// the model sources, and events are subscribed before the first refresh, so the diagram is
		/// filled once construction ends.
		/// </summary>
		public CabinetConfigurationViewModel(MadaConfigurationComponentWorkVisual component, [NotNull] IDeviceController controller, [NotNull] IMadaServicesFactory madaServicesFactory, [NotNull] ICommandProvider commandProvider, [NotNull] DriveConfigurationChangedTrigger changedTrigger)
		{
			this.component = component;
			if (controller == null) throw new ArgumentNullException(nameof(controller));
			if (madaServicesFactory == null) throw new ArgumentNullException(nameof(madaServicesFactory));
			if (commandProvider == null) throw new ArgumentNullException(nameof(commandProvider));
			if (changedTrigger == null) throw new ArgumentNullException(nameof(changedTrigger));

			// SelectedWires is not set here, so CanModifyConnections and KeepConnections check it
			// for null.
			SelectedNodes = new List<NodeViewModel>();

			this.AtomsServices = component.AtomsServices;
			DeviceController = controller;
			MadaServicesFactory = madaServicesFactory;
			CommandProvider = commandProvider;
			ChangedTrigger = changedTrigger;

			Modifiable = true;
			// Node keys come from NodeViewModel.Id; wires set From and To to these Ids, as in
			// CreateMadaWire and AddFieldbusWires.
			NodeKeyPath = "Id";
			AllLinks = new ObservableCollection<Wire>();
			AllNodes = new ObservableCollection<NodeViewModel>();
			ViewModelCreator.MadaServices = MadaServices;
			NodesSource = AllNodes;
			LinksSource = AllLinks;

			filter = new DriveConfigurationFilter(controller);
			deviceControllerServices = AtomsServices.GetDeviceControllerServices(controller);
			refreshManager = new RefreshManager(controller, AtomsServices, deviceControllerServices, filter);
			deviceControllerServices.ControllerComponentsChanged += OnControllerComponentsChanged;
			deviceControllerServices.ActiveDevicesChanged += OnActiveDevicesChanged;
			viewComponentProposalsCommand = new RelayCommand(ViewComponentProposals, CanViewComponentProposals);
			// Fires for changes under the motion driver simulation property; OnSimulationChanged
			// ignores insert and remove events and reacts only to other changes.
			simulationUnregisterToken = AtomsServices.PropertiesRootChanged.Register<IPropertyDescription>("Mada/MotionDriverSimulation", OnSimulationChanged);

			TransactionService = component.TransactionService;

			refreshManager.RefreshRequested += RefreshManagerOnRefreshRequested;
			// Initial population; if the refresh manager has updates disabled at this point,
			// Refresh logs and skips it.
			refreshManager.Refresh("ViewModelCreated");
		}

		public ObservableCollection<Wire> AllLinks { get; set; }

		public ObservableCollection<NodeViewModel> AllNodes { get; set; }

		public IAtomsServices AtomsServices { get; private set; }

		public DriveConfigurationChangedTrigger ChangedTrigger { get; set; }

		public ICommandProvider CommandProvider { get; set; }

		/// <summary>
		/// Lazily resolves the connection manager for DeviceController on first use and caches it;
		/// every connect, disconnect and error lookup in this class goes through it.
		/// </summary>
		public IMadaConnectionManager ConnectionManager
		{
			get
			{
				if (this.connectionManager != null)
				{
					return this.connectionManager;
				}

				this.connectionManager = this.MadaServicesFactory.GetConnectionManager(this.DeviceController);
				return this.connectionManager;
			}
		}

		/// <summary>
		/// Each coupling command is built on first access and caches itself; its execute and
		/// can-execute delegates read SelectedNodes at call time, not when the command is created.
		/// </summary>
		public ICommand CreateCouplingGroupCommand => this.createCouplingGroupCommand ?? (this.createCouplingGroupCommand = new RelayCommand(o => this.CreateCouplingGroup(this.SelectedNodes), o => this.CanCreateCouplingGroup(this.SelectedNodes)));

		public IDeviceController DeviceController { get; private set; }

		public ICommand DisableCouplingCommand => this.disableCouplingCommand ?? (this.disableCouplingCommand = new RelayCommand(o => this.DisableCoupling(this.SelectedNodes), o => this.CanDisableCoupling(this.SelectedNodes)));

		/// <summary>
		/// Both keep-connection commands are enabled only when at least one wire is selected, and
		/// they differ only in the flag passed to KeepConnections.
		/// </summary>
		public ICommand DontKeepSelectedConnectionsCommand => this.dontKeepSelectedConnectionsCommand ?? (this.dontKeepSelectedConnectionsCommand = new RelayCommand(o => this.KeepConnections(false), x => this.CanModifyConnections()));

		public ICommand EnableCouplingCommand => this.enableCouplingCommand ?? (this.enableCouplingCommand = new RelayCommand(o => this.EnableCoupling(this.SelectedNodes), o => this.CanEnableCoupling(this.SelectedNodes)));

		public DriveConfigurationFilter Filter => this.filter;

		public ICommand KeepSelectedConnectionsCommand => this.keepSelectedConnectionsCommand ?? (this.keepSelectedConnectionsCommand = new RelayCommand(o => this.KeepConnections(true), x => this.CanModifyConnections()));

		/// <summary>
		/// Layout mode stored as controller metadata under "Layout"; when the metadata is absent it
		/// reads as "SupplierView". Only the value "UserLayout" makes OnChanged save dragged node
		/// locations.
		/// </summary>
		public string Layout
		{
			get
			{
				if (DeviceController.PropertiesRoot.ContainsMetaData("Layout"))
				{
					return DeviceController.PropertiesRoot.GetMetaDataValue<string>("Layout");
				}

				return "SupplierView";
			}

			// Writes the metadata inside a controller transaction ended by EndUpdate.
			set
			{
				using (var trans = new OsTrans(DeviceController))
				{
					DeviceController.PropertiesRoot.SetMetaDataValue("Layout", value);
					trans.EndUpdate();
				}
			}
		}

		public IOutputWindow Logger
		{
			// Created lazily from a named output window when no logger was injected through the
			// setter.
			get => logger ?? (logger = OutputWindow.GetInstance("BelneVel.CabinetConfigurationLayout"));
			set => logger = value;
		}

		/// <summary>
		/// Looked up again from the factory on every access rather than cached.
		/// </summary>
		public IMadaServices MadaServices => MadaServicesFactory.GetMadaServices(DeviceController);

		public IMadaServicesFactory MadaServicesFactory { get; set; }

		public ICommand RemoveCouplingGroupCommand => removeCouplingGroupCommand ?? (removeCouplingGroupCommand = new RelayCommand(o => RemoveCouplingGroup(SelectedNodes), 
																																 o => CanRemoveCouplingGroup(SelectedNodes)));

		public List<NodeViewModel> SelectedNodes { get; internal set; }

		public List<Wire> SelectedWires { get; internal set; }

		public ITransactionService TransactionService { get; private set; }

		public ICommand ViewComponentProposalsCommand => this.viewComponentProposalsCommand;

		/// <summary>
		/// Machines count as conveyors only when their property root has the conveyor node;
		/// GetVisibleMachineMembers shows such machines as one node instead of splitting them into
		/// drives.
		/// </summary>
		public static bool IsConveyor(IKinematicMachine conveyorCandidate) => conveyorCandidate.PropertiesRoot.ContainsNode(KnownPropertiesNodes.Conveyor);

		/// <summary>
		/// Undoes the subscriptions made in the constructor: both controller events, the refresh
		/// manager event (and the manager itself) and the simulation property registration.
		/// </summary>
		public void Dispose()
		{
			Logger.Info("Disposing CabinetConfigurationViewModel");

			if (deviceControllerServices != null)
			{
				Logger.Info("Detaching events from deviceControllerServices");
				deviceControllerServices.ActiveDevicesChanged -= OnActiveDevicesChanged;
				deviceControllerServices.ControllerComponentsChanged -= OnControllerComponentsChanged;
			}

			if (refreshManager != null)
			{
				refreshManager.RefreshRequested -= RefreshManagerOnRefreshRequested;
				refreshManager.Dispose();
			}

			AtomsServices.PropertiesRootChanged.Unregister(simulationUnregisterToken);
		}

		/// <summary>
		/// Adds the component to the controller through the add-component command inside one
		/// controller transaction.
		/// </summary>
		public void AddComponent(IControllerComponent controllerComponent)
		{
			using (var trans = new OsTrans(DeviceController))
			{
				this.CommandProvider.GetCommand<IAddControllerComponentCommand>().Execute(DeviceController, controllerComponent);
				trans.EndUpdate();
			}
		}

		/// <summary>
		/// Two steps in one transaction: the machine is first placed in the cell at the zero frame,
		/// then the object the cell command reports back (cast to a kinematic machine) is added as
		/// an active device of the controller, so the second command receives the cell command's
		/// result rather than the argument.
		/// </summary>
		public void AddMachine(IKinematicMachine machine)
		{
			using (var trans = new OsTrans(DeviceController))
			{
				var pohoCmd = this.CommandProvider.GetCommand<IAddPhysicalObjectToCellCommand>();
				pohoCmd.Execute(machine, null, Frame.Zero);
				machine = pohoCmd.PhysicalObject as IKinematicMachine;
				this.CommandProvider.GetCommand<IAddActiveDeviceToControllerCommand>().Execute(DeviceController, machine);
				trans.EndUpdate();
			}
		}

		/// <summary>
		/// Returns false when either port key is unknown on its node; otherwise both connector
		/// lists are sorted by ConnectionId so that the manager compares them position by position
		/// in the same order as Connect does.
		/// </summary>
		public virtual bool CanConnect(NodeViewModel sourceNode, string fromPort, NodeViewModel other, string toPort)
		{
			if (!sourceNode.Connectors.ContainsKey(fromPort))
			{
				return false;
			}

			if (!other.Connectors.ContainsKey(toPort))
			{
				return false;
			}

			var from = sourceNode.Connectors[fromPort].OrderBy(x => x.ConnectionId).ToList();
			var to = other.Connectors[toPort].OrderBy(x => x.ConnectionId).ToList();
			return this.ConnectionManager.CanConnect(from, to);
		}

		/// <summary>
		/// Same port lookup as CanConnect, but an unknown port throws instead of returning false.
		/// Returns the connections the manager created, and an empty list means no connection was
		/// made, which InsertLink and Reconnect check for.
		/// </summary>
		public IList<Connection> Connect(NodeViewModel sourceNode, string fromPort, NodeViewModel sinkNode, string toPort)
		{
			if (!sourceNode.Connectors.ContainsKey(fromPort))
			{
				throw new InvalidOperationException(string.Format("Connector {0} not known on source node {1}", fromPort, sourceNode.Name));
			}

			if (!sinkNode.Connectors.ContainsKey(toPort))
			{
				throw new InvalidOperationException(string.Format("Connector {0} not known on sink node {1}", toPort, sinkNode.Name));
			}

			var from = sourceNode.Connectors[fromPort].OrderBy(x => x.ConnectionId).ToList();
			var to = sinkNode.Connectors[toPort].OrderBy(x => x.ConnectionId).ToList();
			return this.ConnectionManager.Connect(from, to);
		}

		/// <summary>
		/// Clears every highlight first, so at most the nodes matching the current selection stay
		/// lit. A kinematic machine lights the drive nodes of all its kinematic nodes, and a
		/// controller component lights its own node; other objects only clear.
		/// </summary>
		public void HighlightSelectedObject(object selectedObject)
		{
			foreach (var model in AllNodes)
			{
				model.IsHighlighted = false;
			}

			var machine = selectedObject as IKinematicMachine;
			if (machine != null)
			{
				foreach (var kinematicNode in machine.KinematicNodes)
				{
					foreach (var theDrive in kinematicNode.GetDrives())
					{
						var driveNode = AllNodes.OfType<DriveNodeViewModel>().FirstOrDefault(x => x.Drive.Equals(theDrive));
						if (driveNode != null)
						{
							driveNode.IsHighlighted = true;
						}
					}
				}
			}

			var component = selectedObject as IControllerComponent;
			if (component != null)
			{
				var node = AllNodes.OfType<ControllerComponentNodeViewModel>().FirstOrDefault(v => component.Equals(v.Component));
				if (node != null)
				{
					node.IsHighlighted = true;
				}
			}
		}

		/// <summary>
		/// Rejects a null list and any null entry before doing anything. Each wire's domain
		/// connections are disconnected before the wire leaves AllLinks; then one refresh and one
		/// changed trigger follow for the whole batch.
		/// </summary>
		public void OnLinksDeleted(IList<MadaWire> deletedWires)
		{
			if (deletedWires == null)
			{
				throw new ArgumentNullException(nameof(deletedWires));
			}

			if (deletedWires.Contains(null))
			{
				throw new ArgumentException(nameof(deletedWires));
			}

			foreach (var madaWire in deletedWires)
			{
				foreach (var connection in madaWire.Connections)
				{
					ConnectionManager.Disconnect(connection);
				}

				AllLinks.Remove(madaWire);
			}

			refreshManager.Refresh(reason: "LinkWasDeleted");

			ChangedTrigger.Trigger();
		}

		/// <summary>
		/// Only component nodes and conveyor nodes delete domain objects; a selection without
		/// either kind returns at once and no transaction is opened. Components without a domain
		/// component and conveyor nodes whose domain object is not a kinematic machine are skipped.
		/// </summary>
		public void OnNodesDeleted(IList<NodeViewModel> deletedNodes)
		{
			List<ControllerComponentNodeViewModel> componentNodesToDelete = deletedNodes.OfType<ControllerComponentNodeViewModel>().ToList();
			List<ConveyorViewModel> conveyorNodesToDelete = deletedNodes.OfType<ConveyorViewModel>().ToList();
			if (!componentNodesToDelete.Any() && !conveyorNodesToDelete.Any())
			{
				return;
			}

			using (var trans = new OsTrans(this.DeviceController))
			{
				IDeleteControllerComponentCommand deleteComponentCommand = CommandProvider.GetCommand<IDeleteControllerComponentCommand>();
				foreach (var componentNode in componentNodesToDelete)
				{
					if (componentNode.Component != null)
					{
						deleteComponentCommand.Execute(componentNode.Component);
					}
				}

				var cmd = CommandProvider.GetCommand<IDeleteKinematicMachineCommand>();
				foreach (var conveyorToDelete in conveyorNodesToDelete)
				{
					var kinMachine = conveyorToDelete.DomainObject as IKinematicMachine;
					if (kinMachine != null)
					{
						cmd.Execute(kinMachine);
					}
				}

				trans.EndUpdate();
			}
		}

		/// <summary>
		/// Public entry for a refresh; it goes through the refresh manager, which decides when
		/// RefreshManagerOnRefreshRequested runs.
		/// </summary>
		public void RefreshView(string reason)
		{
			refreshManager.Refresh(reason);
		}

		/// <summary>
		/// Every inserted link, whether drawn by the user or created by the other InsertLink
		/// overload, triggers a full refresh and the changed trigger.
		/// </summary>
		protected override void InsertLink(Wire linkdata)
		{
			base.InsertLink(linkdata);
			refreshManager.Refresh(reason: "LinkWasDrawn");
			ChangedTrigger.Trigger();
		}

		/// <summary>
		/// Called when the user draws a link. Two fieldbus nodes get a FieldbusWire without going
		/// through the connection manager; anything else must produce at least one domain
		/// connection, otherwise null is returned and no link is inserted.
		/// </summary>
		protected override Wire InsertLink(NodeViewModel fromdNode, string fromPort, NodeViewModel toNode, string toPort)
		{
			Wire wire;

			var fromFieldBusNode = fromdNode.DomainObject as IFieldBusNode;
			var toFieldBusNode = toNode.DomainObject as IFieldBusNode;
			if (fromFieldBusNode != null && toFieldBusNode != null)
			{
				wire = new FieldbusWire(fromFieldBusNode, fromPort, toFieldBusNode, toPort);
			}
			else
			{
				var connections = Connect(fromdNode, fromPort, toNode, toPort);
				if (connections.Count == 0)
				{
					// Connection was not possible - we are done here
					return null;
				}

				wire = CreateMadaWire(fromdNode, fromPort, toNode, toPort, connections);
			}

			InsertLink(wire);

			return wire;
		}

		/// <summary>
		/// The change test runs before the base call because the base call overwrites wire.From and
		/// wire.FromPort; Reconnect then reads the new endpoint from the wire.
		/// </summary>
		protected override void ModifyLinkFromPort(Wire wire, string nodekey, string portparam)
		{
			bool portOrIdChanged = wire.From != nodekey || wire.FromPort != portparam;
			base.ModifyLinkFromPort(wire, nodekey, portparam);
			if (portOrIdChanged)
			{
				Reconnect(wire);
			}
		}

		/// <summary>
		/// Mirror of ModifyLinkFromPort for the sink end: compare before the base call, reconnect
		/// only when the key or port actually changed.
		/// </summary>
		protected override void ModifyLinkToPort(Wire wire, string nodekey, string portparam)
		{
			bool portOrIdChanged = wire.To != nodekey || wire.ToPort != portparam;
			base.ModifyLinkToPort(wire, nodekey, portparam);
			if (portOrIdChanged)
			{
				Reconnect(wire);
			}
		}

		/// <summary>
		/// Only property changes matter here. A Location change is written back to the domain
		/// object's properties only in "UserLayout" mode, so positions moved in the default layout
		/// are not stored.
		/// </summary>
		protected override void OnChanged(ModelChangedEventArgs e)
		{
			base.OnChanged(e);

			if (e.Change != ModelChange.Property)
			{
				return;
			}

			var changedNode = e.Data as NodeViewModel;
			if (e.PropertyName == nameof(NodeViewModel.Location) && Layout == "UserLayout")
			{
				SaveLocation((Point)e.NewValue, changedNode);
			}
		}

		/// <summary>
		/// A bus node that belongs to a controller component is keyed by that component's node id,
		/// so fieldbus wires attach to the component's diagram node rather than to a separate bus
		/// node.
		/// </summary>
		private static string GetNodeId(IFieldBusNode ancestorNode)
		{
			var component = ancestorNode.FieldBusDescription.Parent as IControllerComponent;
			if (component != null)
			{
				return component.GetNodeId();
			}
			else
			{
				return ancestorNode.GetNodeId();
			}
		}

		/// <summary>
		/// Removes only interface connections flagged as user defined; other connections of the
		/// object stay.
		/// </summary>
		private static void RemoveUserDefinedConnections(INamedDomainObject domainObject)
		{
			domainObject.GetConnections<IInterfaceConnection>().Where(c => c.IsUserDefined).ToList().ForEach(c => c.Remove());
		}

		private static void SaveLocation(Point newValue, NodeViewModel model)
		{
			if (model != null)
			{
				model.DomainObject.PropertiesRoot.SaveLocation(newValue);
			}
		}

		/// <summary>
		/// Precondition: the list is not empty, since drives[0] is read. Compares the drive count
		/// of each drive's kinematic node with the first one; for example nodes with 2, 2 and 3
		/// drives fail, while 2, 2 and 2 pass.
		/// </summary>
		private static bool HasDrivesSameSlaveDrivesCount(IList<IDrive> drives)
		{
			if (drives.Count == 1)
			{
				return true;
			}
			else
			{
				//Check if the number of drives is equal to all drives
				var slaveDrivesCount = drives[0].GetNode().GetDrives().Count();
				for (var i = 1; i < drives.Count; i++)
				{
					var tempSlaveDrivesCount = drives[i].GetNode().GetDrives().Count();
					if (slaveDrivesCount != tempSlaveDrivesCount)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Forwards the manager's reason and its nodes-only flag to Refresh.
		/// </summary>
		private void RefreshManagerOnRefreshRequested(object sender, RefreshRequestedEventArgs refreshRequestedEventArgs)
		{
			Refresh(refreshRequestedEventArgs.Reason, refreshRequestedEventArgs.RefreshOnlyNodes);
		}

		/// <summary>
		/// Nodes are synced before links, because TryFindNodes can only place a link once its end
		/// nodes exist in AllNodes. With nodesOnly set, links are left untouched.
		/// </summary>
		private void Refresh(string reason, bool nodesOnly = false)
		{
			if (!refreshManager.UpdateEnabled)
			{
				Logger.Debug("Update disabled by RefreshManager. Skipping refresh of DriveConfiguration.");
				return;
			}

			using (var refreshBracket = Logger.CreateBracket($"Refreshing DriveConfiguration: {reason}"))
			{
				using (Logger.CreateBracket("Refreshing nodes"))
				{
					RefreshNodesInternal(refreshBracket.Logger);
				}

				if (!nodesOnly)
				{
					using (Logger.CreateBracket("Refreshing links"))
					{
						RefreshLinksInternal(refreshBracket.Logger);
					}
				}
			}

			Logger.Debug(string.Empty);
		}

		/// <summary>
		/// Fieldbus wires are added only when fieldbus connections pass the filter and a bus with
		/// the "LANDALIA Controller Bus (KCB)" category exists. The bus root itself is skipped,
		/// since each wire is drawn from a node to its parent.
		/// </summary>
		private void AddFieldbusWires()
		{
			if (!Filter.IsVisible(ConnectionTypes.FieldBus))
			{
				return;
			}

			IFieldBusNode kcb = this.DeviceController.FieldBusNodes.FirstOrDefault(x => x.FieldBusDescription.BusCategoryName == "LANDALIA Controller Bus (KCB)");

			if (kcb == null)
			{
				return;
			}

			IList<IFieldBusNode> fieldBusNodes = BusTrain.GetAllFieldBusNodes(kcb);
			foreach (var child in fieldBusNodes)
			{
				if (kcb == child)
				{
					continue;
				}
				AddFieldbusWires(child, fieldBusNodes);
			}
		}

		/// <summary>
		/// Nodes without a "ParentGuid" property, or whose parent is not among the collected bus
		/// nodes, get no wire. The parent side port key is "Port" plus the stored ParentPort value,
		/// so a ParentPort of "B" yields "PortB"; the child side is always "PortA".
		/// </summary>
		private void AddFieldbusWires(IFieldBusNode fieldBusNode, IEnumerable<IFieldBusNode> fieldBusNodes)
		{
			var parentGuidDescriptionNode = fieldBusNode.PropertiesRoot.GetProperty("ParentGuid");
			if (parentGuidDescriptionNode == null)
			{
				return;
			}

			string parentGuid = (string)parentGuidDescriptionNode.Value;
			var parentPort = (string)fieldBusNode.PropertiesRoot.GetProperty("ParentPort").Value;
			var parent = DtmHelper.FindFieldBusNode(parentGuid, fieldBusNodes);
			if (parent == null)
			{
				return;
			}

			var wire = new FieldbusWire(parent, "Port" + parentPort, fieldBusNode, "PortA") { From = GetNodeId(parent), To = GetNodeId(fieldBusNode) };
			AllLinks.Add(wire);
		}

		/// <summary>
		/// Every selected node must be either a master drive that does not belong to a robot or a
		/// coupling-group node; any other node, slave drive or robot drive disables the command,
		/// and at least one drive must be selected.
		/// </summary>
		public bool CanEnableCoupling(List<NodeViewModel> nodes)
		{
			var drives = new List<IDrive>(nodes.Count);
			foreach (var node in nodes)
			{
				var driveNode = node as DriveNodeViewModel;
				if (driveNode != null)
				{
					var drive = driveNode.Drive;
					if (drive.Parent is IDrive)
					{
						return false;
					}
					else if (IsRobotDrive(drive))
					{
						return false;
					}
					else
					{
						drives.Add(drive);
					}
				}
				else if (!(node is CouplingGroupNodeViewModel))
				{
					return false;
				}
			}

			return (drives.Count > 0);
		}

		/// <summary>
		/// Non-group nodes in the selection are ignored; it is enabled only if at least one
		/// coupling group is selected and every selected group holds exactly one kinematic node.
		/// </summary>
		public bool CanDisableCoupling(List<NodeViewModel> nodes)
		{
			var cigNodes = nodes.OfType<CouplingGroupNodeViewModel>().ToList();
			if (cigNodes.Count != 0) // only CouplingGroups selected
			{
				return cigNodes.All(c => c.GroupNodes.Count == 1);
			}
			return false;
		}

		/// <summary>
		/// Same eligibility rules as CanEnableCoupling, but at least two drives are required and
		/// their kinematic nodes must have equal drive counts. Selected coupling groups pass the
		/// check but do not add to the drive count.
		/// </summary>
		public bool CanCreateCouplingGroup(List<NodeViewModel> nodes)
		{
			var drives = new List<IDrive>(nodes.Count);
			foreach (var node in nodes)
			{
				var driveNode = node as DriveNodeViewModel;
				if (driveNode != null)
				{
					var drive = driveNode.Drive;
					if (drive.Parent is IDrive)
					{
						return false;
					}
					else if (IsRobotDrive(drive))
					{
						return false;
					}
					else
					{
						drives.Add(drive);
					}
				}
				else if (!(node is CouplingGroupNodeViewModel))
				{
					return false;
				}
			}

			if (drives.Count <= 1)
			{
				return false;
			}
			else
			{
				return HasDrivesSameSlaveDrivesCount(drives);
			}
		}

		/// <summary>
		/// Counterpart of CanDisableCoupling: enabled when every selected coupling group holds two
		/// or more nodes.
		/// </summary>
		public bool CanRemoveCouplingGroup(List<NodeViewModel> nodes)
		{
			var cigNodes = nodes.OfType<CouplingGroupNodeViewModel>().ToList();
			if (cigNodes.Count != 0) // all selected; CouplingGroups and Nodes
			{
				// all CouplingGroups than can be removed
				return cigNodes.All(c => c.GroupNodes.Count >= 2);
			}
			return false;
		}

		/// <summary>
		/// True only for a non-null, non-empty wire selection.
		/// </summary>
		private bool CanModifyConnections()
		{
			if (SelectedWires == null || SelectedWires.Count == 0)
			{
				return false;
			}

			return true;
		}

		private bool CanViewComponentProposals(object obj)
		{
			return this.component.CanViewComponentProposals() == CommandStates.Enabled;
		}

		/// <summary>
		/// Each selected drive's node receives a fresh Guid, so every drive becomes its own
		/// single-node coupling group, the kind that CanDisableCoupling accepts. Links and
		/// user-defined connections are removed first because the drive's diagram node is replaced
		/// by a group node.
		/// </summary>
		public void EnableCoupling(List<NodeViewModel> nodes)
		{
			using (var trans = new OsTrans(DeviceController))
			{
				foreach (var driveNode in nodes.OfType<DriveNodeViewModel>())
				{
					CleanupCouplingConnections(driveNode);
					driveNode.Drive.GetNode().CouplingGroupId = Guid.NewGuid().ToString();
				}

				trans.EndUpdate();
			}

			refreshManager.Refresh(reason: "CouplingEnabled");
			ChangedTrigger.Trigger();
		}

		/// <summary>
		/// One Guid is shared by all selected drives and by every node of the selected groups,
		/// merging them into a single coupling group. Existing links and user-defined connections
		/// of each member are cleared before the id is assigned.
		/// </summary>
		public void CreateCouplingGroup(List<NodeViewModel> nodes)
		{
			var couplingGroupId = Guid.NewGuid().ToString();
			using (var trans = new OsTrans(DeviceController))
			{
				foreach (var domainObjectVm in nodes)
				{
					var driveNode = domainObjectVm as DriveNodeViewModel;
					if (driveNode != null)
					{
						CleanupCouplingConnections(driveNode);
						driveNode.Drive.GetNode().CouplingGroupId = couplingGroupId;
					}
					else
					{
						var cigNode = domainObjectVm as CouplingGroupNodeViewModel;
						if (cigNode != null)
						{
							CleanupCouplingConnections(cigNode);
							foreach (var cigNodeVm in cigNode.GroupNodes)
							{
								cigNodeVm.Node.CouplingGroupId = couplingGroupId;
							}
						}
					}
				}

				trans.EndUpdate();
			}

			refreshManager.Refresh(reason: "CouplingGroupCreated");
			ChangedTrigger.Trigger();
		}

		/// <summary>
		/// Disabling a single-node group and removing a multi-node group are the same operation:
		/// the group ids are cleared.
		/// </summary>
		public void DisableCoupling(List<NodeViewModel> nodes)
		{
			RemoveCouplingGroup(nodes);
		}

		/// <summary>
		/// Setting CouplingGroupId to null on every member node ungroups it; on the next refresh
		/// GetVisibleMachineMembers sees the ids are gone and rebuilds the nodes.
		/// </summary>
		public void RemoveCouplingGroup(List<NodeViewModel> nodes)
		{
			using (var trans = new OsTrans(DeviceController))
			{
				foreach (var cigvm in nodes.OfType<CouplingGroupNodeViewModel>())
				{
					CleanupCouplingConnections(cigvm);
					foreach (var cigNodeVm in cigvm.GroupNodes)
					{
						cigNodeVm.Node.CouplingGroupId = null;
					}
				}

				trans.EndUpdate();
			}

			refreshManager.Refresh(reason: "CouplingGroupDeleted");
			ChangedTrigger.Trigger();
		}

		/// <summary>
		/// Clears the group's own diagram links and the user-defined connections of its nodes and
		/// drives, then does the same for each slave group. A slave group that has no view model
		/// shown only loses its drive connections.
		/// </summary>
		private void CleanupCouplingConnections(CouplingGroupNodeViewModel couplingGroupNode)
		{
			RemoveLinks(couplingGroupNode);

			// intra group connects
			foreach (var node in couplingGroupNode.CouplingGroupData.Nodes)
			{
				RemoveUserDefinedConnections(node);
			}

			// intra drive connects
			foreach (var drive in couplingGroupNode.CouplingGroupData.Drives.Where(d => d != null))
			{
				RemoveUserDefinedConnections(drive);
			}

			foreach (var slaveCouplingGroup in couplingGroupNode.CouplingGroupData.SlaveCouplingGroups)
			{
				CouplingGroupNodeViewModel nodeViewModel = FindNodeViewModel(slaveCouplingGroup);
				if (nodeViewModel != null)
				{
					RemoveLinks(nodeViewModel);
				}

				// intra drive connects
				foreach (var drive in slaveCouplingGroup.Drives.Where(d => d != null))
				{
					RemoveUserDefinedConnections(drive);
				}
			}
		}

		/// <summary>
		/// Removes links and user-defined connections of the drive and of the other drives on its
		/// kinematic node. The master check comes after the drive's own cleanup, so a slave drive
		/// passed here is already cleaned before the exception is thrown.
		/// </summary>
		private void CleanupCouplingConnections(DriveNodeViewModel driveNode)
		{
			RemoveLinks(driveNode);

			RemoveUserDefinedConnections(driveNode.Drive);

			if (driveNode.Drive.Parent is IDrive)
			{
				throw new InvalidOperationException("CleanupCouplingConnections should be only called for master drives!");
			}

			// intra drive connects
			foreach (var drive in driveNode.Drive.GetNode().GetDrives())
			{
				if (drive != driveNode.Drive)
				{
					// links
					var driveNodeVm = FindNodeViewModel(drive) as DriveNodeViewModel;
					if (driveNodeVm != null)
					{
						RemoveLinks(driveNodeVm);
					}

					RemoveUserDefinedConnections(drive);
				}
			}
		}

		/// <summary>
		/// Port strings come from the group's primary connection and are mapped to the node's
		/// grouped connector keys, so one wire stands for the whole group on a single port pair.
		/// </summary>
		private MadaWire CreateMadaWire(NodeViewModel sourceNode, NodeViewModel sinkNode, ConnectionGroup connectionGroup)
		{
			var sourcePort = connectionGroup.PrimaryConnection.Source.ToPortString();
			var sinkPort = connectionGroup.PrimaryConnection.Sink.ToPortString();

			string sourcePortKey = sourceNode.FindGroupedConnectors(sourcePort);
			string sinkPortKey = sinkNode.FindGroupedConnectors(sinkPort);

			return CreateMadaWire(sourceNode, sourcePortKey, sinkNode, sinkPortKey, connectionGroup.Connections);
		}

		private MadaWire CreateMadaWire(NodeViewModel sourceNode, string sourcePortKey, NodeViewModel sinkNode, string sinkPortKey, IList<Connection> connections)
		{
			return new MadaWire(connections)
			{
				From = sourceNode.Id,
				FromPort = sourcePortKey,
				To = sinkNode.Id,
				ToPort = sinkPortKey,
				Category = "MadaWire"
			};
		}

		/// <summary>
		/// Returns the first MadaWire whose connection list contains the connection, or null.
		/// </summary>
		private MadaWire FindLink(Connection connection)
		{
			Wire wire = AllLinks.FirstOrDefault(link =>
			{
				MadaWire madaWire = link as MadaWire;
				return madaWire != null && madaWire.Connections.Contains(connection);
			});

			return wire as MadaWire;
		}

		/// <summary>
		/// Returns the first node whose domain object equals the argument; along the way, a
		/// coupling-group node that contains the object as a kinematic node also counts as a match.
		/// </summary>
		private NodeViewModel FindNodeViewModel(INamedDomainObject baseObject)
		{
			foreach (NodeViewModel vm in AllNodes)
			{
				if (vm.DomainObject.Equals(baseObject))
				{
					return vm;
				}

				// check if the object is a child of the cig
				var cig = vm as CouplingGroupNodeViewModel;

				if (cig != null && cig.Contains(baseObject as IKinematicNode))
				{
					return cig;
				}
			}

			return null;
		}

		private CouplingGroupNodeViewModel FindNodeViewModel(CouplingGroupData baseObject)
		{
			return AllNodes.OfType<CouplingGroupNodeViewModel>().FirstOrDefault(vm => vm.CouplingGroupData.Equals(baseObject));
		}

		/// <summary>
		/// Drives and kinematic nodes that can decouple are only shown inside coupling groups, so
		/// they resolve to the group that holds them, or to null if no such group is shown; they
		/// never fall through to a direct domain-object match.
		/// </summary>
		private NodeViewModel FindNodeForConnection(INamedDomainObject sinkOrSource)
		{
			IDrive drive = sinkOrSource as IDrive;
			if (drive != null && drive.GetNode().DecouplingPossible)
			{
				// find a group with the drive in it
				return AllNodes.OfType<CouplingGroupNodeViewModel>().FirstOrDefault(cvm => cvm.GroupNodes.Any(n => n.Drive.Equals(drive)));
			}

			IKinematicNode node = sinkOrSource as IKinematicNode;
			if (node != null && node.DecouplingPossible)
			{
				// find a group with this node in it
				return AllNodes.OfType<CouplingGroupNodeViewModel>().FirstOrDefault(cvm => cvm.GroupNodes.Any(n => n.Node.Equals(node)));
			}

			NodeViewModel baseModel = AllNodes.FirstOrDefault(x => x.DomainObject.Equals(sinkOrSource));
			if (baseModel != null)
			{
				return baseModel;
			}

			return null;
		}

		/// <summary>
		/// Keys are ConnectionGroups rebuilt from each wire's connections; RefreshLinksInternal
		/// relies on ConnectionGroup equality to match them against freshly computed groups.
		/// </summary>
		private IDictionary<ConnectionGroup, MadaWire> GetCurrentlyDisplayedLinks()
		{
			var result = new Dictionary<ConnectionGroup, MadaWire>();
			foreach (MadaWire link in AllLinks.OfType<MadaWire>())
			{
				var group = new ConnectionGroup(link.Connections);
				result.Add(group, link);
			}

			return result;
		}

		/// <summary>
		/// Coupling groups are keyed by their CouplingGroupData and all other nodes by their domain
		/// object, the same objects GetVisibleDomainObjects yields. Because that data is rebuilt on
		/// every refresh, keeping a group node depends on CouplingGroupData equality. A repeated
		/// key makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<object, NodeViewModel> GetCurrentlyDisplayedNodes()
		{
			var result = new Dictionary<object, NodeViewModel>();
			foreach (var node in AllNodes)
			{
				var cig = node as CouplingGroupNodeViewModel;
				if (cig != null)
				{
					result.Add(cig.CouplingGroupData, node);
				}
				else
				{
					result.Add(node.DomainObject, node);
				}
			}

			return result;
		}

		/// <summary>
		/// A component is a candidate only if it has a component type and that type is known to the
		/// view-model creator, or the services classify it as a position or force sensor;
		/// candidates are then filtered. A null type is logged as an error and skipped.
		/// </summary>
		private HashSet<IControllerComponent> GetVisibleComponents(IOutputWindow trace)
		{
			var result = new HashSet<IControllerComponent>();
			foreach (var component in this.DeviceController.ControllerComponents)
			{
				if (component.ComponentType == null)
				{
					trace.Error("Skipped potentially visible component '{0}' because ComponentType is null", component);
					continue;
				}

				if (!ViewModelCreator.KnowComponents.ContainsKey(component.ComponentType) && !MadaServices.IsPositionSensor(component) && !MadaServices.IsForceSensor(component))
				{
					continue;
				}

				if (Filter.IsVisible(component))
				{
					result.Add(component);
				}
			}

			return result;
		}

		/// <summary>
		/// Default connections are refreshed before reading them, so the visible groups include
		/// them. Grouping turns the flat list into one group per wire, and only groups whose
		/// connection type passes the filter are kept.
		/// </summary>
		private IEnumerable<ConnectionGroup> GetVisibleConnections()
		{
			var result = new List<ConnectionGroup>();
			this.ConnectionManager.RefreshDefaultConnections("UpdatingLinks");
			IList<Connection> connections = ConnectionManager.GetConnections();
			foreach (var connectionArray in GroupConnections(connections))
			{
				var group = new ConnectionGroup(connectionArray);
				if (Filter.IsVisible(group.ConnectionType))
				{
					result.Add(group);
				}
			}

			return result;
		}

		/// <summary>
		/// Lazily yields components, then machine members, then fieldbus items. The visible
		/// component set is passed on so fieldbus scanning does not yield a component already
		/// shown.
		/// </summary>
		private IEnumerable<object> GetVisibleDomainObjects(IOutputWindow trace)
		{
			var visibleComponents = GetVisibleComponents(trace);
			foreach (var component in visibleComponents)
			{
					yield return component;
			}

			foreach (var machineMember in GetVisibleMachineMembers())
			{
				yield return machineMember;
			}

			foreach (var fieldBusNode in GetVisibleFieldbusNodes(visibleComponents))
			{
				yield return fieldBusNode;
			}
		}

		/// <summary>
		/// Scans two levels below each bus whose default name matches: internal devices and
		/// drivers, and their internal children. A bus node owned by a component yields the
		/// component if it is not already visible; otherwise the bus node itself is yielded.
		/// </summary>
		private IEnumerable<INamedDomainObject> GetVisibleFieldbusNodes(HashSet<IControllerComponent> visibleComponents)
		{
			if (!Filter.IsVisible(ConnectionTypes.FieldBus))
			{
				yield break;
			}

			var validBusses = new HashSet<string> { "LANDALIA Controller Bus (KCB)" };
			foreach (var fieldBus in DeviceController.FieldBusNodes.Where(n => validBusses.Contains(n.DefaultName())))
			{
				foreach (var busNode in fieldBus.ChildNodes.Where(n => n.FieldBusDescription != null && (n.FieldBusDescription.NodeType == FieldBusNodeType.InternalDevice || n.FieldBusDescription.NodeType == FieldBusNodeType.InternalDriver)))
				{
					var component = busNode.FieldBusDescription.Parent as IControllerComponent;
					if (component == null)
					{
						yield return busNode;
					}
					else if (!visibleComponents.Contains(component))
					{
						yield return component;
					}

					foreach (var childNode in busNode.ChildNodes.Where(n => n.FieldBusDescription != null && (n.FieldBusDescription.NodeType == FieldBusNodeType.InternalDriver || n.FieldBusDescription.NodeType == FieldBusNodeType.InternalDevice)))
					{
						component = childNode.FieldBusDescription.Parent as IControllerComponent;
						if (component == null)
						{
							yield return childNode;
						}
						else if (!visibleComponents.Contains(component))
						{
							yield return component;
						}
					}
				}
			}
		}

		/// <summary>
		/// Conveyors are shown whole when fast-measuring or drive-config connections are visible.
		/// For other machines (drive config only), nodes that can decouple are bucketed by
		/// CouplingGroupId and all other nodes contribute their drives one by one.
		/// </summary>
		private IEnumerable<object> GetVisibleMachineMembers()
		{
			var couplingGroups = new Dictionary<string, IList<IKinematicNode>>();
			var notCoupled = new List<object>();
			foreach (var machine in this.DeviceController.ActiveDevices.OfType<IKinematicMachine>())
			{
				if (IsConveyor(machine))
				{
					if (Filter.IsVisible(ConnectionTypes.FastMeasuring) || Filter.IsVisible(ConnectionTypes.DriveConfig))
					{
						notCoupled.Add(machine);
					}

					continue;
				}

				if (!Filter.IsVisible(ConnectionTypes.DriveConfig))
				{
					continue;
				}

				foreach (var node in machine.KinematicNodes)
				{
					if (node.DecouplingPossible)
					{
						var key = node.CouplingGroupId;
						if (!couplingGroups.ContainsKey(key))
						{
							couplingGroups[key] = new List<IKinematicNode>();
						}

						couplingGroups[key].Add(node);
					}
					else
					{
						foreach (var drive in node.GetDrives())
						{
							notCoupled.Add(drive);
						}
					}
				}
			}

			// Each bucket yields a master group at index 0 plus one slave group per extra drive
			// slot. If the nodes in a bucket have 1 and 3 drives, the maximum is 3, giving a
			// master (index 0) and slaves with index 1 and 2.
			foreach (var cigid in couplingGroups)
			{
				CouplingGroupData cigdata;
				var max = cigid.Value.Select(s => s.GetDrives().Count()).Max();
				cigdata = new CouplingGroupData(parent: null, id: cigid.Key, nodes: cigid.Value, index: 0 /*this is a master cig*/ );
				notCoupled.Add(cigdata);

				for (var i = 2; i <= max; i++)
				{
					// noSlaveCig could be shared for two Cigs(Cig is the ViewModel Group), if a master node has more than one drive
					// Conveyor is in Cig 0 and cannot be disabled
					var slaveCig = new CouplingGroupData(cigdata, cigid.Key, cigid.Value, i - 1);
					cigdata.SlaveCouplingGroups.Add(slaveCig);
					notCoupled.Add(slaveCig);
				}
			}

			return notCoupled;
		}

		// after grouping all connections, Cig Pairs or other Pair can be grouped in to an array
		// and we retrieve groups of array of Cig Pair
		private IEnumerable<IList<Connection>> GroupConnections(IList<Connection> connections)
		{
			IList<IList<Connection>> result = new List<IList<Connection>>();
			GroupCouplingGroupConnections(result, connections);
			GroupNormalConnections(result, connections);
			return result;
		}

		/// <summary>
		/// Walks backwards so RemoveAt keeps the remaining indexes valid, and inserts at the front
		/// so temp keeps the original order. Connections touching a decoupling node or its drives
		/// move to temp.
		/// </summary>
		private void GroupCouplingGroupConnections(IList<IList<Connection>> groupedConnections, IList<Connection> connections)
		{
			var temp = new List<Connection>(connections.Count);
			for (int i = connections.Count - 1; i >= 0; i--)
			{
				var item = connections[i];
				if (IsCouplingNodeOrDrive(item.Source.BaseObject) || IsCouplingNodeOrDrive(item.Sink.BaseObject))
				{
					temp.Insert(0, item);
					connections.RemoveAt(i);
				}
			}

			var mapping = new Dictionary<string, IList<Connection>>();
			foreach (var item in temp)
			{
				INamedDomainObject cigObj;
				INamedDomainObject otherObj;
				if (item.Source.BaseObject is IKinematicNode || item.Source.BaseObject is IDrive)
				{
					cigObj = item.Source.BaseObject;
					otherObj = item.Sink.BaseObject;
				}
				else
				{
					cigObj = item.Sink.BaseObject;
					otherObj = item.Source.BaseObject;
				}
				// The grouping key is the other end's hash code plus the coupling-group id, and
				// for drives also the drive's index on its node. For example, a drive at index 1
				// in group "g" facing an object whose hash is 42 gets "42;g;1", so each drive slot
				// of a group becomes its own wire.
				var driveCig = cigObj as IDrive;
				string key;
				if (driveCig != null)
				{
					key = otherObj.GetHashCode().ToString() + ";" + ((IDrive)cigObj).GetNode().CouplingGroupId + ";" + driveCig.GetNode().GetDrives().ToList().IndexOf(driveCig);
				}
				else
				{
					key = otherObj.GetHashCode().ToString() + ";" + ((IKinematicNode)cigObj).CouplingGroupId;
				}


				IList<Connection> existingArray;
				if (mapping.TryGetValue(key, out existingArray))
				{
					existingArray.Add(item);
				}
				else
				{
					mapping.Add(key, new List<Connection> { item });
				}
			}

			foreach (var item in mapping.Values)
			{
				groupedConnections.Add(item);
			}
		}

		/// <summary>
		/// True for a kinematic node that can decouple, or for a drive whose node can decouple.
		/// </summary>
		private bool IsCouplingNodeOrDrive(INamedDomainObject namedDomainObject)
		{
			var node = namedDomainObject as IKinematicNode;
			// could also be a drive
			if (node == null && namedDomainObject is IDrive)
			{
				node = ((IDrive)namedDomainObject).GetNode();
			}
			return (node != null && node.DecouplingPossible);
		}

		/// <summary>
		/// A connection joins the first group, coupling groups included, that already holds a
		/// connection with the same source and sink objects; otherwise it starts a new single-item
		/// group. Two connections between the same component pair therefore end up as one wire.
		/// </summary>
		private void GroupNormalConnections(IList<IList<Connection>> groupedConnections, IList<Connection> connections)
		{
			foreach (var connection in connections)
			{
				var addToGroup = false;
				foreach (var group in groupedConnections)
				{
					if (group.Any(c => c.Source.BaseObject.Equals(connection.Source.BaseObject) && c.Sink.BaseObject.Equals(connection.Sink.BaseObject)))
					{
						group.Add(connection);
						addToGroup = true;
						break;
					}
				}

				if (!addToGroup)
				{
					groupedConnections.Add(new List<Connection> { connection });
				}
			}

			connections.Clear();
		}

		/// <summary>
		/// Null drive, null node or node without a machine all count as non-robot.
		/// </summary>
		private bool IsRobotDrive(IDrive drive)
		{
			if (drive == null)
			{
				return false;
			}

			var node = drive.GetNode();
			if (node == null || node.KinematicMachine == null)
			{
				return false;
			}

			return node.KinematicMachine.IsRobot;
		}

		/// <summary>
		/// Marks each selected wire as user defined or not; RemoveUserDefinedConnections later
		/// removes only the connections that carry this flag.
		/// </summary>
		private void KeepConnections(bool keep)
		{
			if (SelectedWires == null)
			{
				return;
			}

			foreach (var wire in SelectedWires)
			{
				wire.IsUserDefined = keep;
			}
		}

		/// <summary>
		/// Reacts only to changes on this controller that happen inside an open transaction, and
		/// then only re-evaluates whether component proposals can be viewed.
		/// </summary>
		private void OnActiveDevicesChanged(object sender, ControllerChildsChangedEventArgs<IActiveDevice> e)
		{
			if ((DeviceController == null) ||
				(!DeviceController.Equals(e.DeviceController)))
			{
				// We are not interested in this notification
				return;
			}

			if (this.AtomsServices.ObjectStore.CurrentTransactionDomain.CurrentTransaction == null)
			{
				return;
			}

			viewComponentProposalsCommand.RaiseCanExecuteChanged();
		}

		private void OnControllerComponentsChanged(object sender, ControllerChildsChangedEventArgs<IControllerComponent> e)
		{
			if ((DeviceController == null) ||
				(!DeviceController.Equals(e.DeviceController)))
			{
				// We are not interested in this notification
				return;
			}

			if (this.AtomsServices.ObjectStore.CurrentTransactionDomain.CurrentTransaction == null)
			{
				return;
			}

			// On deletion, the removed components are those in OldValues but not in CurrentValues;
			// their interface connections are removed before the refresh so no link points at a
			// deleted component.
			if (e.ListChangedType == ListChangedType.ItemDeleted)
			{
				foreach (var component in e.OldValues.Except(e.CurrentValues).ToList())
				{
					foreach (var interfaceConnection in component.GetConnections<IInterfaceConnection>())
					{
						interfaceConnection.Remove();
					}
				}
				
				refreshManager.Refresh(reason: "ControllerComponentDeleted");
			}

			viewComponentProposalsCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Icons update right away for value changes. When a transaction is open, a 300 ms
		/// auto-reset timer keeps retrying the refresh until no transaction is active.
		/// </summary>
		private void OnSimulationChanged(IPropertyDescription sender, PropertyChangeType changeType)
		{
			if (changeType == PropertyChangeType.Inserted || changeType == PropertyChangeType.Removed)
			{
				return;
			}

			foreach (var nodeViewModel in AllNodes)
			{
				nodeViewModel.UpdateIcons();
			}

			if (this.AtomsServices.ObjectStore.CurrentTransactionDomain.CurrentTransaction == null)
			{
				return;
			}

			var timer = new Timer(300) { AutoReset = true };
			timer.Elapsed += UpdateTimerFinished;
			timer.Start();
		}

		/// <summary>
		/// Non-Mada wires and wires whose end nodes are gone are left as they are. New connections
		/// are made before old ones are dropped, so a failed connect leaves the old connections in
		/// place; only old connections absent from the new set are disconnected.
		/// </summary>
		private void Reconnect(Wire linkdata)
		{
			var madaWire = linkdata as MadaWire;
			if (madaWire == null)
			{
				// The wire could be a fieldbus wire, that couldn't be reconnected
				return;
			}

			NodeViewModel from = FindNodeByKey(linkdata.From);
			NodeViewModel to = FindNodeByKey(linkdata.To);
			if (from == null || to == null)
			{
				// The nodes are probably deleted
				return;
			}

			IList<Connection> connections = Connect(from, linkdata.FromPort, to, linkdata.ToPort);
			if (connections == null || connections.Count <= 0)
			{
				// Connection between the chosen connectors was not possible
				return;
			}

			foreach (var oldConnection in madaWire.Connections.Except(connections).ToList())
			{
				ConnectionManager.Disconnect(oldConnection);
			}

			madaWire.Connections = connections;

			// Calls the private Refresh directly, without going through the refresh manager.
			Refresh(reason: "LinkWasMoved");
		}

		/// <summary>
		/// UpdateEnabled is turned off for the duration so refresh requests raised by the changes
		/// below are skipped, and the finally block turns it back on and commits even if an
		/// exception occurs. Fieldbus wires are removed up front and rebuilt by AddFieldbusWires
		/// after the Mada links are synced.
		/// </summary>
		private void RefreshLinksInternal(IOutputWindow trace)
		{
			if (!refreshManager.UpdateEnabled)
			{
				return;
			}

			try
			{
				refreshManager.UpdateEnabled = false;
				StartTransaction("UpdatingLinks");

				RemoveEtherCatWires();

				IDictionary<ConnectionGroup, MadaWire> displayedLinks = GetCurrentlyDisplayedLinks();
				RemoveInvalid(displayedLinks, trace);
				var linksToKeep = new HashSet<MadaWire>();
				var linksToAdd = new HashSet<MadaWire>();
				foreach (var connectionGroup in GetVisibleConnections())
				{
					if (displayedLinks.ContainsKey(connectionGroup))
					{
						linksToKeep.Add(displayedLinks[connectionGroup]);
						continue;
					}

					NodeViewModel sourceNode, sinkNode;
					// True means an end node is missing, which happens when its coupling group is
					// not shown; such groups get no wire on this pass.
					var refreshNeeded = TryFindNodes(connectionGroup, out sourceNode, out sinkNode);
					if (!refreshNeeded)
					{
						MadaWire link = CreateMadaWire(sourceNode, sinkNode, connectionGroup);
						linksToAdd.Add(link);
					}
				}

				UpdateLinks(linksToKeep, linksToAdd, trace);

				AddFieldbusWires();

				UpdateErrors();
			}
			finally
			{
				CommitTransaction("UpdatingLinks");
				refreshManager.UpdateEnabled = true;
			}
		}

		/// <summary>
		/// Domain objects already shown keep their node; new ones get a view model by type
		/// (component, machine, drive, fieldbus node or coupling-group data). Objects of any other
		/// type are neither kept nor added.
		/// </summary>
		private void RefreshNodesInternal(IOutputWindow trace)
		{
			Dictionary<object, NodeViewModel> displayedNodes = GetCurrentlyDisplayedNodes();
			var nodesToKeep = new HashSet<NodeViewModel>();
			var nodesToAdd = new HashSet<NodeViewModel>();
			var domainObjectsToDisplay = GetVisibleDomainObjects(trace).ToList();
			foreach (var domainObject in domainObjectsToDisplay)
			{
				if (displayedNodes.ContainsKey(domainObject))
				{
					nodesToKeep.Add(displayedNodes[domainObject]);
					continue;
				}

				var component = domainObject as IControllerComponent;
				if (component != null)
				{
					var viewModel = ViewModelCreator.CreateNode(component, ConnectionManager);
					nodesToAdd.Add(viewModel);
				}
				else
				{
					var machine = domainObject as IKinematicMachine;
					if (machine != null)
					{
						var viewModel = ViewModelCreator.CreateNode(machine, ConnectionManager);
						nodesToAdd.Add(viewModel);
					}
					else
					{
						var drive = domainObject as IDrive;
						if (drive != null)
						{
							var viewModel = ViewModelCreator.CreateNode(drive, ConnectionManager);
							nodesToAdd.Add(viewModel);
						}
						else
						{
							var fieldBusNode = domainObject as IFieldBusNode;
							if (fieldBusNode != null)
							{
								var viewModel = ViewModelCreator.CreateNode(fieldBusNode, ConnectionManager);
								nodesToAdd.Add(viewModel);
							}
							else
							{
								var cigd = domainObject as CouplingGroupData;
								if (cigd != null)
								{
									NodeViewModel viewmodel = ViewModelCreator.CreateNode(cigd, ConnectionManager);
									nodesToAdd.Add(viewmodel);
								}
							}
						}
					}
				}
			}

			UpdateNodes(nodesToKeep, nodesToAdd, trace);
		}

		/// <summary>
		/// Removes every FieldbusWire, since they are rebuilt from bus properties on each link
		/// refresh instead of being matched.
		/// </summary>
		private void RemoveEtherCatWires()
		{
			var fieldBusWires = AllLinks.OfType<FieldbusWire>().ToList();
			foreach (var wire in fieldBusWires)
			{
				AllLinks.Remove(wire);
			}
		}

		/// <summary>
		/// The links are copied to a list before removal, since removing them changes the
		/// collection that GetLinksForNode reads.
		/// </summary>
		private void RemoveLinks(NodeViewModel nodeViewModel)
		{
			foreach (Wire linkdata in GetLinksForNode(nodeViewModel).ToList())
			{
				AllLinks.Remove(linkdata);
			}
		}

		/// <summary>
		/// A link is invalid when any of its connections lacks a connection object or that object's
		/// source or sink; such links leave both AllLinks and the lookup, so the caller rebuilds
		/// them from current connections.
		/// </summary>
		private void RemoveInvalid(IDictionary<ConnectionGroup, MadaWire> displayedLinks, IOutputWindow trace)
		{
			IDictionary<ConnectionGroup, MadaWire> toRemove = new Dictionary<ConnectionGroup, MadaWire>();
			foreach (var pair in displayedLinks)
			{
				foreach (var connection in pair.Value.Connections)
				{
					if ((connection.ConnectionObject == null) ||
						(connection.ConnectionObject.Source == null) ||
						(connection.ConnectionObject.Sink == null))
					{
						toRemove.Add(pair);
						break;
					}
				}
			}

			foreach (var pair in toRemove.Values)
			{
				trace.Warning("Removed invalid link {0}", pair.Category);
				AllLinks.Remove(pair);
			}

			foreach (var pair in toRemove.Keys)
			{
				displayedLinks.Remove(pair);
			}
		}

		/// <summary>
		/// Returns true when either end has no node, meaning the wire cannot be placed yet; the out
		/// values are valid only when it returns false.
		/// </summary>
		private bool TryFindNodes(ConnectionGroup connectionGroup, out NodeViewModel sourceNode, out NodeViewModel sinkNode)
		{
			sourceNode = FindNodeForConnection(connectionGroup.PrimaryConnection.Source.BaseObject);
			sinkNode = FindNodeForConnection(connectionGroup.PrimaryConnection.Sink.BaseObject);
			if (sourceNode == null || sinkNode == null)
			{
				//sinkOrSource can be an IDrive or an IKinematicNode with decoupling, but Cig cannot be found
				//since UpdateLinks is called before UpdateNodes
				return true;
			}

			return false;
		}

		/// <summary>
		/// Rebuilds all error markers from the manager's current error list. Each error attaches to
		/// the port of its first connector and to the wire of its first connection, and only when
		/// its base object has a node. Every node is notified afterwards, including nodes that lost
		/// their errors.
		/// </summary>
		private void UpdateErrors()
		{
			foreach (var node in AllNodes)
			{
				node.ClearErrors();
			}

			foreach (var link in AllLinks.OfType<MadaWire>())
			{
				link.ClearErrors();
			}

			if (this.ConnectionManager.ConnectionErros.Count > 0)
			{
				foreach (var error in this.ConnectionManager.ConnectionErros)
				{
					var node = FindNodeViewModel(error.BaseObject);
					if (node != null)
					{
						if (error.Connectors != null)
						{
							var connector = error.Connectors.FirstOrDefault();
							if (connector != null)
							{
								string connectionId = connector.ToPortString();
								string portKey = node.FindGroupedConnectors(connectionId);
								node.AddError(portKey, error.Message.Message);
							}
						}

						if (error.Connections != null)
						{
							Connection connection = error.Connections.FirstOrDefault();
							if (connection != null)
							{
								MadaWire link = FindLink(connection);
								if (link != null)
								{
									link.AddError(error);
								}
							}
						}
					}
				}
			}

			foreach (NodeViewModel node in AllNodes)
			{
				node.NotifyErrorsChanged();
			}
		}

		/// <summary>
		/// Any Mada wire not in the keep set is removed, then new wires are added; fieldbus wires
		/// are not affected here.
		/// </summary>
		private void UpdateLinks(HashSet<MadaWire> linksToKeep, HashSet<MadaWire> linksToAdd, IOutputWindow trace)
		{
			var toRemove = new HashSet<MadaWire>();
			foreach (var vm in AllLinks.OfType<MadaWire>())
			{
				if (!linksToKeep.Contains(vm))
				{
					toRemove.Add(vm);
				}
			}

			foreach (var vm in toRemove)
			{
				AllLinks.Remove(vm);
			}

			foreach (var vm in linksToAdd)
			{
				AllLinks.Add(vm);
			}

			trace.Debug("UpdateLinks: Added: {0}, Removed: {1}, Unchanged: {2}", linksToAdd.Count, toRemove.Count, linksToKeep.Count);
		}

		/// <summary>
		/// Links of removed nodes are dropped first so no wire points at a node that is gone; kept
		/// nodes get their icons updated.
		/// </summary>
		private void UpdateNodes(HashSet<NodeViewModel> nodesToKeep, HashSet<NodeViewModel> nodesToAdd, IOutputWindow trace)
		{
			var toRemove = new HashSet<NodeViewModel>();
			foreach (var node in AllNodes)
			{
				if (!nodesToKeep.Contains(node))
				{
					toRemove.Add(node);
				}
				else
				{
					node.UpdateIcons();
				}
			}

			foreach (var vm in toRemove)
			{
				RemoveLinks(vm);

				AllNodes.Remove(vm);
			}

			foreach (var vm in nodesToAdd)
			{
				AllNodes.Add(vm);
			}

			trace.Debug("UpdateNodes: Added: {0}, Removed: {1}, Unchanged: {2}", nodesToAdd.Count, toRemove.Count, nodesToKeep.Count);
		}

		/// <summary>
		/// While a transaction is active the timer stays armed and fires again after 300 ms. Once
		/// it is free, the timer detaches and stops, and the refresh is handed to
		/// TheApplication.Synchronize with the reason string.
		/// </summary>
		private void UpdateTimerFinished(object sender, ElapsedEventArgs e)
		{
			if (TransactionService.IsTransactionActive)
			{
				return;
			}

			var timer = sender as Timer;
			if (timer != null)
			{
				timer.Elapsed -= UpdateTimerFinished;
				timer.Stop();
			}

			TheApplication.Synchronize(reason => refreshManager.Refresh(reason), "SimulationPropertyChanged");
		}

		/// <summary>
		/// Forwards to the component; whether it is allowed is decided by the component in
		/// CanViewComponentProposals.
		/// </summary>
		private void ViewComponentProposals(object obj)
		{
			this.component.ViewComponentProposals();
		}
	}
}
