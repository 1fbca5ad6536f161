/*
 * Builds and maintains the default interface connections of a device controller: links between
 * supplies, servos, ballast resistors, resolvers, position trackers, fast-measuring channels,
 * drives and kinematic nodes. It also offers the connect and disconnect operations that a user
 * drives directly. A refresh takes a lock and can first synchronize the bus. It then loads the
 * existing connections into a temporary set, marks the non-user-defined ones for deletion and
 * rebuilds them in a fixed order: ballast resistors, supply links, fast-measuring inputs,
 * per-machine drive links, position trackers and external resolvers, per-machine fast-measuring
 * links, and coupling groups last. Each step adds what it could not connect to a shared
 * missing-connection list, which is then turned into ConnectionError entries alongside checks of
 * existing servo and coupling resolver links. Only a non-simulated refresh that added or deleted
 * something commits the temporary set to the controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Properties;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.Connections
{
	public class MadaConnectionManager : IMadaConnectionManager
	{
		/// <summary>
		/// Connection ids and connection group ids as plain strings. The string value is what the
		/// code compares, not the constant's name. For example, FastMeasuringConnectionId holds
		/// "FastMeasuringInputLink" while FastMeasuringLinkConnectionId holds "FastMeasuring", and
		/// IFrcResetSensorId holds "OFrcResetSensor".
		/// </summary>
		public const string ActualCommutationConnectionId = "ActualCommutation";

		public const string ActualPositionConnectionId = "ActualPosition";

		public const string ActualVelocityConnectionId = "ActualVelocity";

		public const string BallastResistorConnectionId = "BallastResistorLink";

		public const string BrakeConnectionId = "BrakeLink";

		public const string FastMeasuringConnectionId = "FastMeasuringInputLink";

		public const string FastMeasuringLinkConnectionId = "FastMeasuring";

		public const string ForceConnectionId = "Force";

		public const string IFrcId = "IFrc";

		public const string IFrcResetSensorId = "OFrcResetSensor";

		public const string IPosId = "IPos";

		public const string ResolverConnectionGroupId = "Resolver";

		public const string ResolverMotorLinkConnectionId = "ResolverMotorLink";

		public const string ServoBrakeConnectionGroupId = "ServoBrake";

		public const string ServoConnectionId = "ServoLink";

		public const string SupplyLinkConnectionId = "SupplyLink";

		/// <summary>
		/// One logger shared by all instances; it writes the warnings for skipped connections and
		/// for skipped refreshes, and the bracket around each refresh.
		/// </summary>
		private static readonly IMadaLogger Logger = MadaLogger.GetInstance();

		private readonly IBusSynchronization busSynchronization;

		/// <summary>
		/// Builds interface connection objects both for user-made connections in Connect and when
		/// the temporary set is committed to the controller.
		/// </summary>
		private readonly IConnectionCreator<IInterfaceConnection> connectionCreator;

		/// <summary>
		/// Backing list of the errors found by the last refresh. ConnectionErros exposes it through
		/// a read-only wrapper, so clearing and refilling it here is seen through that property.
		/// </summary>
		private readonly IList<ConnectionError> connectionErros;

		private readonly IMadaServicesFactory madaFactory;

		private readonly IMadaServices madaServices;

		/// <summary>
		/// Filled during RefreshConnections by every Create*Links step and read afterwards by
		/// CreatMissingConnectionErrors. It is cleared at the start of each refresh, so it only
		/// describes the latest run.
		/// </summary>
		private readonly IList<MissingConnection> missingConnections;

		/// <summary>
		/// Lock object that keeps refreshes from running concurrently; see
		/// RefreshDefaultConnections.
		/// </summary>
		private readonly object sync;

		private readonly ITransactionService transactionService;

		/// <summary>
		/// Controller components in topology order, recomputed at the start of each refresh and
		/// used by the ballast resistor, supply link and position tracker steps.
		/// </summary>
		private IList<IControllerComponent> sortedComponents;

		/// <summary>
		/// Working copy of the controller's connections for the current refresh. All automatic
		/// links are created here and only reach the controller on commit. It is null until the
		/// first refresh, and CanConnect relies on it when a kinematic node is involved.
		/// </summary>
		private TemporaryConnections temporaryConnections;

		/// <summary>
		/// Bus topology read at the start of each refresh; it is used to order and filter servo,
		/// resolver and force sensor candidates.
		/// </summary>
		private IEtherCatTopology topology;

		/// <summary>
		/// Raised after a refresh finished without an exception. It is not raised when the refresh
		/// was skipped because the lock could not be taken.
		/// </summary>
		public event EventHandler ConnectionsRefreshed;

		public IDeviceController Controller { get; private set; }

		public ICollection<ConnectionError> ConnectionErros { get; private set; }

		public void RefreshErrors()
		{
			// Runs the full connection search without committing anything, so only the error list
			// and missingConnections change.
			RefreshDefaultConnections(simulate: true, "RefreshErrors");
		}

		public void RefreshDefaultConnections()
		{
			RefreshDefaultConnections(simulate: false, "Unknown");
		}

		public void RefreshDefaultConnections(string reason)
		{
			RefreshDefaultConnections(simulate: false, reason);
		}

		/// <summary>
		/// Decides whether a new user connection from source to sink is acceptable. Both connectors
		/// must share a connection id and have the roles Source and Sink. Neither end may already
		/// hold a user-defined connection on its channel; when a kinematic node is involved, the
		/// temporary set is checked as well. No identical connection may exist, and source and sink
		/// must be different objects.
		/// </summary>
		public bool CanConnect(Connector source, Connector sink)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (sink == null)
			{
				throw new ArgumentNullException("sink");
			}
			if (source.ConnectionId != sink.ConnectionId)
			{
				return false;
			}
			if (source.Role != ConnectionRole.Source || sink.Role != ConnectionRole.Sink)
			{
				return false;
			}
			// Kinematic node ends get an extra look into the temporary set for user-defined
			// connections of the same id, besides the per-channel check that other objects get.
			if (source.BaseObject is IKinematicNode || sink.BaseObject is IKinematicNode)
			{
				var sinkIKinematicNode = sink.BaseObject as IKinematicNode;
				var sourceIKinematicNode = source.BaseObject as IKinematicNode;
				if (sinkIKinematicNode != null && (temporaryConnections.GetConnectionsFor(sink.ConnectionId, sink.BaseObject).Any(delegate(TemporaryConnection c)
				{
					if (c.Connection.IsUserDefined)
					{
						return c.Connection.Source.Equals(source.BaseObject);
					}
					return false;
				}) || IsUserDefineConnected(source)))
				{
					return false;
				}
				if (sourceIKinematicNode != null && (temporaryConnections.GetConnectionsFor(source.ConnectionId, source.BaseObject).Any(delegate(TemporaryConnection c)
				{
					if (c.Connection.IsUserDefined)
					{
						return c.Connection.Source.Equals(source.BaseObject);
					}
					return false;
				}) || IsUserDefineConnected(sink)))
				{
					return false;
				}
			}
			else if (IsUserDefineConnected(source) || IsUserDefineConnected(sink))
			{
				return false;
			}
			// An existing connection with the same objects, id and both channel indices counts as
			// already connected, so connecting it again is refused.
			if (FindConnection(source, sink) != null)
			{
				return false;
			}
			if (source.BaseObject.Equals(sink.BaseObject))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true as soon as any pair can be connected. A connector in the first list whose
		/// role is not Source is tried as the sink of each connector in the second list, so the
		/// lists may be given in either order.
		/// </summary>
		public bool CanConnect(IList<Connector> sources, IList<Connector> sinks)
		{
			foreach (var item in sources)
			{
				if (item.Role == ConnectionRole.Source)
				{
					if (sinks.Any((Connector o) => CanConnect(item, o)))
					{
						return true;
					}
				}
				else if (sinks.Any((Connector o) => CanConnect(o, item)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns one Connector per channel that the compatible connection descriptors allow, with
		/// channel indices 0 to MaxConnections-1. For example, a descriptor with MaxConnections 3
		/// yields channels 0, 1 and 2. Descriptors belonging to another object, such as a child,
		/// keep their own base object.
		/// </summary>
		public IList<Connector> GetConnectors([NotNull] INamedDomainObject rootObject)
		{
			if (rootObject == null)
			{
				throw new ArgumentNullException("rootObject");
			}
			var connecitions = new List<Connector>();
			foreach (ConnectionDescriptor cd in madaServices.GetCompatibleConnections(rootObject))
			{
				for (int i = 0; i < cd.MaxConnections; i++)
				{
					// Uses the passed instance rather than the descriptor's object when the two
					// are equal, so callers get their own object back in the connectors.
					if (Equals(cd.BaseObject, rootObject))
					{
						connecitions.Add(new Connector(rootObject, cd.ConnectionId, cd.ConnectionRole, i));
					}
					else
					{
						connecitions.Add(new Connector(cd.BaseObject, cd.ConnectionId, cd.ConnectionRole, i));
					}
				}
			}
			return connecitions;
		}

		/// <summary>
		/// Creates a user-defined, enabled connection directly on the controller, outside the
		/// temporary set. Any matching connection with the same objects, id and channels is removed
		/// first. It returns null when the roles are not Source and Sink, and also when any step
		/// throws, since every exception is caught here.
		/// </summary>
		public Connection Connect([NotNull] Connector source, [NotNull] Connector sink)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (sink == null)
			{
				throw new ArgumentNullException("sink");
			}
			try
			{
				if (source.Role != ConnectionRole.Source || sink.Role != ConnectionRole.Sink)
				{
					return null;
				}
				Connection connection = FindConnection(source, sink);
				if (connection != null)
				{
					Disconnect(connection);
				}
				IInterfaceConnection intConnection;
				// The creation and the property changes run inside one OsTrans on the source
				// object, and EndUpdate closes that update before the wrapper is returned.
				using (var ot = new OsTrans(source.BaseObject))
				{
					intConnection = CreateConnection(source.BaseObject, sink.BaseObject, source.ConnectionId);
					intConnection.SinkChannelIndex = sink.ChannelIndex;
					intConnection.SourceChannelIndex = source.ChannelIndex;
					intConnection.IsEnabled = true;
					// Marking the connection user-defined keeps later refreshes from marking it
					// for deletion and makes the automatic steps skip this object and connection
					// id.
					intConnection.IsUserDefined = true;
					ot.EndUpdate();
				}
				return new Connection(intConnection, source, sink, this, ObjectStore);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Chooses a pairing strategy by how many distinct base objects each list holds. If both
		/// lists span several objects it throws NotSupportedException. If only one list does, that
		/// list is grouped and each group is connected to every connector of the other list.
		/// Otherwise every pair is tried.
		/// </summary>
		public IList<Connection> Connect(IList<Connector> sources, IList<Connector> sinks)
		{
			bool sourcesHaveMultipleBaseObjects = HasMultipleBaseObjects(sources);
			bool sinksHaveMultipleBaseObjects = HasMultipleBaseObjects(sinks);
			if (sourcesHaveMultipleBaseObjects && sinksHaveMultipleBaseObjects)
			{
				throw new NotSupportedException();
			}
			if (sourcesHaveMultipleBaseObjects)
			{
				return ConnectWithMultipleBaseObjects(sources, sinks);
			}
			if (sinksHaveMultipleBaseObjects)
			{
				// The lists are swapped so that the multi-object list is always the one that gets
				// grouped; the real direction is decided later from each connector's Role.
				return ConnectWithMultipleBaseObjects(sinks, sources);
			}
			return ConnectWithOneBase(sources, sinks);
		}

		/// <summary>
		/// Wraps the controller's interface connections in Connection objects, using the stored
		/// channel indices for both connectors. Connections of other types are ignored, and
		/// connections with a null source or sink are logged and skipped.
		/// </summary>
		public IList<Connection> GetConnections()
		{
			var connections = new List<Connection>();
			foreach (var connection in Controller.Connections)
			{
				var interfaceConnection = connection as IInterfaceConnection;
				if (interfaceConnection == null)
				{
					continue;
				}
				if (connection.Source == null)
				{
					Logger.Warning("Skipped invalid connection {0} because source object is null", connection);
					continue;
				}
				if (connection.Sink == null)
				{
					Logger.Warning("Skipped invalid connection {0} because sink object is null", connection);
					continue;
				}
				var source = new Connector(connection.Source, connection.ConnectionId, ConnectionRole.Source, interfaceConnection.SourceChannelIndex);
				var sink = new Connector(connection.Sink, connection.ConnectionId, ConnectionRole.Sink, interfaceConnection.SinkChannelIndex);
				connections.Add(new Connection(connection, source, sink, this, ObjectStore));
			}
			return connections;
		}

		/// <summary>
		/// Removes the first controller connection whose source and sink objects equal the
		/// connectors' objects. Connection id and channel indices are not compared. The removal
		/// runs in its own OsTrans.
		/// </summary>
		public void Disconnect(Connector source, Connector sink)
		{
			IDomainObjectConnection connection = Controller.Connections.FirstOrDefault((IDomainObjectConnection x) => x.Source.Equals(source.BaseObject) && x.Sink.Equals(sink.BaseObject));
			if (connection != null)
			{
				using (var ot = new OsTrans(connection))
				{
					connection.Remove();
					ot.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Removes the controller connection equal to the wrapped connection object, if it is still
		/// present.
		/// </summary>
		public void Disconnect(Connection connection)
		{
			IDomainObjectConnection cnn = Controller.Connections.FirstOrDefault((IDomainObjectConnection x) => x.Equals(connection.ConnectionObject));
			if (cnn != null)
			{
				using (var ot = new OsTrans(cnn))
				{
					cnn.Remove();
					ot.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Deletes interface connections that lost their source or sink inside one transaction. The
		/// query is copied with ToList before the loop because removing items while enumerating the
		/// same collection would fail.
		/// </summary>
		public void RemoveInvalidConnections()
		{
			using (ILandaliaTransaction transaction = transactionService.GetTransaction(null, true))
			{
				foreach (var connection in (from c in Controller.Connections.Where((IDomainObjectConnection c) => c is IInterfaceConnection)
										   where c.Source == null || c.Sink == null
										   select c).ToList())
				{
					Controller.Connections.Remove(connection);
				}
				transaction.Commit();
			}
		}

		/// <summary>
		/// Looks among the source object's connections with the source's connection id for one
		/// whose sink is the sink object and whose two channel indices match. It returns null at
		/// once when the connector ids differ.
		/// </summary>
		public Connection FindConnection(Connector source, Connector sink)
		{
			if (source.ConnectionId != sink.ConnectionId)
			{
				return null;
			}
			foreach (IInterfaceConnection cnn in source.BaseObject.GetConnections<IInterfaceConnection>(source.ConnectionId))
			{
				if (cnn.Sink == null || !cnn.Sink.Equals(sink.BaseObject))
				{
					continue;
				}
				if (!source.ChannelIndex.Equals(cnn.SourceChannelIndex))
				{
					continue;
				}
				if (sink.ChannelIndex.Equals(cnn.SinkChannelIndex))
				{
					return new Connection(cnn, source, sink, this, ObjectStore);
				}
			}
			return null;
		}

		public IObjectStore ObjectStore { get; private set; }

		/// <summary>
		/// An explicit "Mada/FastMeasuringRequired" property decides. Without it the answer falls
		/// back to NeedsPositionTracker, which is true when its own property is missing too. So a
		/// conveyor with neither property needs both.
		/// </summary>
		public static bool NeedsFastMeasuringLink(IKinematicMachine conveyor)
		{
			if (!conveyor.PropertiesRoot.ContainsProperty("Mada/FastMeasuringRequired"))
			{
				return NeedsPositionTracker(conveyor);
			}
			return conveyor.PropertiesRoot.GetValue<bool>("Mada/FastMeasuringRequired");
		}
		public static bool NeedsPositionTracker(IKinematicMachine conveyor)
		{
			if (!conveyor.PropertiesRoot.ContainsProperty("Mada/PositionTrackerRequired"))
			{
				return true;
			}
			return conveyor.PropertiesRoot.GetValue<bool>("Mada/PositionTrackerRequired");
		}

		/// <summary>
		/// Creates the services for this controller once. The shared lists start with capacity 20
		/// and stay the same instances for the manager's whole life, which is why the read-only
		/// ConnectionErros view stays valid.
		/// </summary>
		public MadaConnectionManager(IDeviceController controller, IMadaServicesFactory madaFactory, IConnectionCreator<IInterfaceConnection> connectionCreator, IBusSynchronization busSynchronization, ITransactionService transactionService, IObjectStore objectStore)
		{
			sync = new object();
			Controller = controller;
			ObjectStore = objectStore;
			this.madaFactory = madaFactory;
			this.connectionCreator = connectionCreator;
			this.busSynchronization = busSynchronization;
			this.transactionService = transactionService;
			madaServices = madaFactory.GetMadaServices(controller);
			missingConnections = new List<MissingConnection>(20);
			connectionErros = new List<ConnectionError>(20);
			ConnectionErros = new ReadOnlyCollection<ConnectionError>(connectionErros);
		}

		protected virtual void OnConnectionsRefreshed()
		{
			// Copies the handler to a local first, so an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			EventHandler handler = ConnectionsRefreshed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Builds the message for an error from the resource string named by messageKey. If the key
		/// has no resource, Message stays unset but the key and resource name are still stored.
		/// Arguments are stored as strings, and null arguments become "null".
		/// </summary>
		private static MessageInfo CreateMessageInfo(string messageKey, params object[] messageArgument)
		{
			var ret = new MessageInfo(ExceptionSource.Application, 1034);
			string messageFormat = Resources.ResourceManager.GetString(messageKey);
			if (messageFormat != null)
			{
				ret.Message = string.Format(messageFormat, messageArgument);
			}
			ret.MessageKey = messageKey;
			ret.MessageResource = "BelneVel.MadaConfiguration.Resources";
			if (messageArgument != null && messageArgument.Length > 0)
			{
				ret.MessageArguments = Enumerable.ToList(Enumerable.Select(messageArgument, (object o) => (o == null) ? "null" : o.ToString()));
			}
			return ret;
		}

		/// <summary>
		/// Groups connectors by the key "id;channel;role", for example "ServoLink;2;Source",
		/// keeping the first-seen order of the groups. Connectors of different base objects that
		/// share a key end up in one group.
		/// </summary>
		private static IEnumerable<IList<Connector>> GroupByIdIndexAndChannel(IEnumerable<Connector> connectors)
		{
			var groups = new Dictionary<string, IList<Connector>>();
			foreach (Connector connector in connectors)
			{
				var keys = string.Format("{0};{1};{2}", connector.ConnectionId, connector.ChannelIndex, connector.Role);
				IList<Connector> group;
				if (groups.TryGetValue(keys, out group))
				{
					group.Add(connector);
					continue;
				}
				groups.Add(keys, new List<Connector> { connector });
			}
			return groups.Values.ToList();
		}

		/// <summary>
		/// True only if some connector's base object differs from the first one; an empty list or a
		/// single connector gives false.
		/// </summary>
		private static bool HasMultipleBaseObjects(IList<Connector> connectors)
		{
			if (connectors.Count == 0)
			{
				return false;
			}
			INamedDomainObject first = connectors[0].BaseObject;
			for (int i = 1; i < connectors.Count; i++)
			{
				if (!Equals(first, connectors[i].BaseObject))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when the connector's own channel on its object already carries a user-defined
		/// connection of its id in its role. For a Sink connector on channel 1, only a user-defined
		/// connection whose sink is this object at sink channel 1 counts.
		/// </summary>
		private static bool IsUserDefineConnected(Connector connector)
		{
			foreach (IInterfaceConnection cnn in connector.BaseObject.GetConnections<IInterfaceConnection>(connector.ConnectionId))
			{
				if (cnn.ConnectionId != connector.ConnectionId)
				{
					continue;
				}
				if (!cnn.IsUserDefined)
				{
					continue;
				}
				if (connector.Role == ConnectionRole.Source && cnn.SourceChannelIndex == connector.ChannelIndex && Equals(cnn.Source, connector.BaseObject))
				{
					return true;
				}
				if (connector.Role == ConnectionRole.Sink && cnn.SinkChannelIndex == connector.ChannelIndex && Equals(cnn.Sink, connector.BaseObject))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Keeps an index when it is at or beyond the last node position, or when the node at that
		/// position has a master drive. For example, with 3 nodes and indices [0, 1, 2, 5], both 2
		/// and 5 stay, while 0 and 1 stay only if nodes 0 and 1 have a master drive.
		/// </summary>
		private static IEnumerable<int> RemoveEmptyMasterDriveIndices(IEnumerable<int> indices, IKinematicMachine machine)
		{
			var remainingIndices = new List<int>();
			foreach (int i in indices)
			{
				if (machine.KinematicNodes.Count - 1 <= i || machine.KinematicNodes[i].MasterDrive != null)
				{
					remainingIndices.Add(i);
				}
			}
			return remainingIndices;
		}

		/// <summary>
		/// Filters candidate channel indices for a drive by its machine's controller. The indices
		/// come back unchanged when the drive has no node or machine, when the controller or its
		/// type is unknown, or when the local rule says no filtering is needed. Otherwise
		/// RemoveEmptyMasterDriveIndices drops the indices of nodes without a master drive.
		/// </summary>
		private static IEnumerable<int> RemoveIndicesDependingOnTheMachine(IEnumerable<int> indices, IDrive driveOfTheMachine, IControllerComponent controllerComponent)
		{
			var kinematicNode = driveOfTheMachine.GetNode();
			IDeviceController deviceController = ((IActiveDevice)(kinematicNode != null ? kinematicNode.KinematicMachine : null))?.Controller;
			if (deviceController?.ControllerType == null)
			{
				return indices;
			}
			if (!RemoveConnectionIndices())
			{
				return indices;
			}
			return RemoveEmptyMasterDriveIndices(indices, kinematicNode.KinematicMachine);
			bool RemoveConnectionIndices()
			{
				// Filtering applies for one generation only when the controller type ends with "
				// SR". For the mini generation it applies when the type ends with "MICRO", or when
				// the component is a Ksp component other than the two listed mode types. Every
				// other generation gets no filtering.
				switch (deviceController.GetControllerGenerationType())
				{
				case ControllerGenerationType.KRC5:
					if (!deviceController.ControllerType.EndsWith(" SR", StringComparison.OrdinalIgnoreCase))
					{
						break;
					}
					return true;
				case ControllerGenerationType.KRC5_Mini:
					if (!deviceController.ControllerType.EndsWith("MICRO", StringComparison.OrdinalIgnoreCase) && (deviceController.ControllerType.EndsWith("MICRO", StringComparison.OrdinalIgnoreCase) || !ControllerComponentTypes.IsKsp(controllerComponent) || controllerComponent.ComponentType.Equals("KSP-600-7L (Mode: 5+1 Axes)") || controllerComponent.ComponentType.Equals("KSP-600-6L (Mode: 5 Axes)")))
					{
						break;
					}
					return true;
				case ControllerGenerationType.KrcMicro:
					return false;
				}
				return false;
			}
		}

		/// <summary>
		/// Records an error that points at connectors rather than at existing connections. For each
		/// missing connection it collects all connectors of the base object with the same id and
		/// role, on every channel, so the error can mark the open connection points.
		/// </summary>
		private void AddConnectionError(ConnectionErrorType errorType, ConnectionErrorSeverity severity, INamedDomainObject baseObject, IEnumerable<MissingConnection> connections, string messageKey, params object[] messageArgument)
		{
			var allValidConnectors = GetConnectors(baseObject);
			var connectors = new List<Connector>(allValidConnectors.Count);
			if (connections != null)
			{
				foreach (var conn in connections)
				{
					connectors.AddRange(allValidConnectors.Where((Connector c) => c.ConnectionId == conn.ConnectionId && c.Role == conn.Role));
				}
			}
			var error = new ConnectionError(errorType, severity, baseObject, connectors, CreateMessageInfo(messageKey, messageArgument));
			connectionErros.Add(error);
		}

		/// <summary>
		/// Variant for errors about existing connections, which are attached as they are.
		/// </summary>
		private void AddConnectionError(ConnectionErrorType errorType, ConnectionErrorSeverity severity, INamedDomainObject baseObject, IList<Connection> connections, string messageKey, params object[] messageArgument)
		{
			var error = new ConnectionError(errorType, severity, baseObject, connections, CreateMessageInfo(messageKey, messageArgument));
			connectionErros.Add(error);
		}

		/// <summary>
		/// An empty coupling group counts as fully simulated. So does a group where every drive is
		/// simulated; CreateCouplingGroupLinks then skips it.
		/// </summary>
		private bool AreAllDrivesSimulated(CouplingGroup couplingGroup)
		{
			foreach (CouplingDrives cp in couplingGroup.Drives)
			{
				foreach (IDrive drive in cp.Drives)
				{
					if (!IsDriveSimulated(drive))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Connects one drive of a coupling group for one connection group. If the slave index is 0
		/// the node itself is connected, otherwise the drive. When an earlier drive already
		/// produced a result, the same component and channel are reused. Otherwise the first
		/// channel accepted for the drive and all required descriptors is taken. It returns null
		/// when nothing was connected, including when user-defined connections already exist; the
		/// caller treats that as a failure.
		/// </summary>
		private NodeConnectionResult ConnectCouplingNodeToComponent(IKinematicNode node, IDrive drive, CouplingDrives couplingDrives, IList<ConnectionDescriptor> requiredConnections, IEnumerable<IControllerComponent> orderedConnectableComponents, NodeConnectionResult connectionResult)
		{
			NodeConnectionResult nodeRet = null;
			INamedDomainObject nodeOrDriveToConnect = (couplingDrives.SlaveIndex != 0) ? drive : node;
			// Existing user-defined connections for any required descriptor block automatic
			// creation, but the check for missing connections below still runs.
			if (!requiredConnections.Any((ConnectionDescriptor c) => temporaryConnections.HasExistingUserDefinedConnections(c.ConnectionRole, nodeOrDriveToConnect, c.ConnectionId)))
			{
				if (connectionResult != null)
				{
					foreach (ConnectionDescriptor rqc in requiredConnections)
					{
						CreateConnection(nodeOrDriveToConnect, connectionResult.Component, rqc, connectionResult.ChannelIndex);
					}
					nodeRet = connectionResult;
				}
				else
				{
					bool connected = false;
					// The first required descriptor is the reference for finding the counterpart
					// and its free channels; the others only have to accept the same channel.
					ConnectionDescriptor rc = requiredConnections[0];
					foreach (IControllerComponent component in orderedConnectableComponents)
					{
						ConnectionDescriptor cd = madaServices.GetConnectableObject(component, rc.ConnectionId, ConnectionHelper.Invert(rc.ConnectionRole));
						if (cd != null)
						{
							IEnumerable<int> indices;
							// On Rdc or micro Rdc components, channels 6 and 7 are tried before
							// the other free channels.
							if (ControllerComponentTypes.IsRdcOrMicroRdc(component))
							{
								indices = SortForBestSinusGroupCouplingNodeIndices(ConnectionHelper.GetFreeChannelIndices(cd, ConnectionHelper.Invert(rc.ConnectionRole), temporaryConnections));
							}
							else
							{
								indices = ConnectionHelper.GetFreeChannelIndices(cd, ConnectionHelper.Invert(rc.ConnectionRole), temporaryConnections);
							}
							foreach (int availableIndex in indices)
							{
								if (ConnectionHelper.IsConnectionAllowed(drive, cd.BaseObject, availableIndex, madaFactory, madaServices, temporaryConnections, false))
								{
									bool allowed = true;
									int j = 1;
									while (j < requiredConnections.Count)
									{
										if (ConnectionHelper.IsConnectionAllowed(drive, component, requiredConnections[j], availableIndex, madaFactory, madaServices, temporaryConnections))
										{
											j++;
											continue;
										}
										allowed = false;
										break;
									}
									if (allowed)
									{
										foreach (ConnectionDescriptor requiredConnection in requiredConnections)
										{
											CreateConnection(nodeOrDriveToConnect, cd.BaseObject, requiredConnection, availableIndex);
										}
										nodeRet = new NodeConnectionResult
										{
											Component = cd.BaseObject,
											ChannelIndex = availableIndex
										};
										connected = true;
										break;
									}
								}
							}
							if (connected)
							{
								break;
							}
						}
					}
				}
			}
			// Any descriptor with MinConnections above zero that is still unconnected in the
			// temporary set is recorded as missing for the node or drive, whichever was connected.
			foreach (ConnectionDescriptor cdi in requiredConnections)
			{
				if (cdi.MinConnections > 0 && !ConnectionHelper.IsConnected(nodeOrDriveToConnect, cdi, temporaryConnections))
				{
					missingConnections.Add(new MissingConnection(cdi.ConnectionId, cdi.ConnectionRole, nodeOrDriveToConnect));
				}
			}
			return nodeRet;
		}

		/// <summary>
		/// Applies database-preferred connections before the general search. For drives that have
		/// preferences, the servo-brake and resolver groups are tried only on the preferred
		/// component, picked with the topology, and only on the preferred channel. Drives left
		/// unconnected are handled by the later ConnectDriveToComponent pass.
		/// </summary>
		private void ConnectDrivesToPreferredComponents(IEnumerable<IDrive> drives, IDictionary<IDrive, IDrivePreferredConnections> preferredConnections)
		{
			foreach (IDrive drive in drives)
			{
				IDrivePreferredConnections driveConnections;
				if (!preferredConnections.TryGetValue(drive, out driveConnections))
				{
					continue;
				}
				foreach (var groupedConnections in (from c in madaServices.GetCompatibleConnections(drive)
					group c by ConnectionHelper.GetConnectionGroupId(c.ConnectionId))
					)
				{
					switch (groupedConnections.Key)
					{
						case ServoBrakeConnectionGroupId:
							if (driveConnections.ServoConnection == null)
							{
								break;
							}
							var requiredServoConnections = groupedConnections.ToList();
							IControllerComponent servo = ConnectionHelper.FilterServoConnections(madaServices.GetConnectableComponents(Controller, requiredServoConnections), driveConnections.ServoConnection, topology);
							if (servo != null)
							{
								ConnectDriveToPreferredComponent(drive, requiredServoConnections, servo, new[] { driveConnections.ServoConnection.Channel });
							}
							break;
						case ResolverConnectionGroupId:
							if (driveConnections.PositionResolverConnection != null)
							{
								var requiredResolverConnections = groupedConnections.ToList();
								IControllerComponent rdc = ConnectionHelper.FilterRdcConnections(madaServices.GetConnectableComponents(Controller, requiredResolverConnections), driveConnections.PositionResolverConnection, topology);
								if (rdc != null)
								{
									ConnectDriveToPreferredComponent(drive, requiredResolverConnections, rdc, new[] { driveConnections.PositionResolverConnection.Channel });
								}
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// General search for a drive and one connection group. It does nothing if any descriptor
		/// already has user-defined connections, or if all descriptors with MinConnections above
		/// zero are already connected, for example by the preferred pass. Otherwise the first
		/// component, in the given order, with a free channel allowed for every descriptor gets all
		/// of them. Unconnected mandatory descriptors are then recorded as missing.
		/// </summary>
		private void ConnectDriveToComponent(IDrive drive, IList<ConnectionDescriptor> requiredConnections, IEnumerable<IControllerComponent> orderedConnectableComponents)
		{
			if (!requiredConnections.Any((ConnectionDescriptor c) => temporaryConnections.HasExistingUserDefinedConnections(c.ConnectionRole, drive, c.ConnectionId)))
			{
				bool connected = requiredConnections.All((ConnectionDescriptor c) => c.MinConnections <= 0 || ConnectionHelper.IsConnected(drive, c, temporaryConnections));
				if (!connected)
				{
					ConnectionDescriptor reference = requiredConnections[0];
					foreach (IControllerComponent component in orderedConnectableComponents)
					{
						ConnectionDescriptor cd = madaServices.GetConnectableObject(component, reference.ConnectionId, ConnectionHelper.Invert(reference.ConnectionRole));
						if (cd == null)
						{
							continue;
						}
						// Free channels on the counterpart are filtered by the machine's
						// controller rules before each is checked for the drive.
						foreach (int availableIndex in RemoveIndicesDependingOnTheMachine(ConnectionHelper.GetFreeChannelIndices(cd, ConnectionHelper.Invert(reference.ConnectionRole), temporaryConnections), drive, component))
						{
							if (ConnectionHelper.IsConnectionAllowed(drive, cd.BaseObject, availableIndex, madaFactory, madaServices, temporaryConnections, false) && ConnectionHelper.IsConnectionAllowedForAll(drive, requiredConnections, component, availableIndex, madaFactory, madaServices, temporaryConnections))
							{
								foreach (ConnectionDescriptor requiredConnection in requiredConnections)
								{
									CreateConnection(drive, cd.BaseObject, requiredConnection, availableIndex);
								}
								connected = true;
								break;
							}
						}
						if (connected)
						{
							break;
						}
					}
				}
			}
			foreach (ConnectionDescriptor connection in requiredConnections)
			{
				if (connection.MinConnections > 0 && !ConnectionHelper.IsConnected(drive, connection, temporaryConnections))
				{
					missingConnections.Add(new MissingConnection(connection.ConnectionId, connection.ConnectionRole, drive));
				}
			}
		}

		/// <summary>
		/// Tries only the intersection of the free channels with the preferred channels on the
		/// given component. Nothing is recorded as missing here, because the general pass that
		/// follows handles any failure.
		/// </summary>
		private void ConnectDriveToPreferredComponent(IDrive drive, IList<ConnectionDescriptor> requiredConnections, IControllerComponent component, IEnumerable<int> channelIndices)
		{
			if (requiredConnections.Any((ConnectionDescriptor c) => temporaryConnections.HasExistingUserDefinedConnections(c.ConnectionRole, drive, c.ConnectionId)))
			{
				return;
			}
			ConnectionDescriptor reference = requiredConnections[0];
			ConnectionDescriptor cd = madaServices.GetConnectableObject(component, reference.ConnectionId, ConnectionHelper.Invert(reference.ConnectionRole));
			if (cd != null)
			{
				foreach (int availableIndex in ConnectionHelper.GetFreeChannelIndices(cd, ConnectionHelper.Invert(reference.ConnectionRole), temporaryConnections).Intersect(channelIndices))
				{
					if (ConnectionHelper.IsConnectionAllowed(drive, cd.BaseObject, availableIndex, madaFactory, madaServices, temporaryConnections, false) && ConnectionHelper.IsConnectionAllowedForAll(drive, requiredConnections, component, availableIndex, madaFactory, madaServices, temporaryConnections))
					{
						foreach (ConnectionDescriptor requiredConnection in requiredConnections)
						{
							CreateConnection(drive, cd.BaseObject, requiredConnection, availableIndex);
						}
						return;
					}
				}
			}
		}

		/// <summary>
		/// Links an object to the first position tracker that has no "ResolverMotorLink" at all, on
		/// channel 0 at both ends. An object that is already linked is left alone. If every tracker
		/// is taken, a missing Source connection is recorded for the object.
		/// </summary>
		private void ConnectObjectToPositionTracker(INamedDomainObject objectRequieringPositionTracker, IEnumerable<IControllerComponent> positionTrackers)
		{
			if (temporaryConnections.GetConnectionOpposites<IControllerComponent>("ResolverMotorLink", objectRequieringPositionTracker).FirstOrDefault() != null)
			{
				return;
			}
			bool connected = false;
			foreach (IControllerComponent component in positionTrackers)
			{
				if (!temporaryConnections.GetConnectionOpposites<INamedDomainObject>("ResolverMotorLink", component).Any())
				{
					connected = true;
					CreateConnection(objectRequieringPositionTracker, 0, component, 0, "ResolverMotorLink");
					break;
				}
			}
			if (!connected)
			{
				missingConnections.Add(new MissingConnection("ResolverMotorLink", ConnectionRole.Source, objectRequieringPositionTracker));
			}
		}

		/// <summary>
		/// Recursively chains supply links from component, counting links against maxCount. A
		/// candidate must match the component's SR kind and still fit when its own fixed chain is
		/// included: currentCount + 1 + chain length must not exceed maxCount. For example, with
		/// maxCount 2 and currentCount 0, a candidate with a one-element fixed chain fits
		/// (0+1+1=2). The recursion then continues from the chain's last element with count 2 and
		/// stops.
		/// </summary>
		private void ConnectSupplyRequiredComponents(IControllerComponent component, int maxCount, int currentCount, IList<IControllerComponent> unconnectedComponents)
		{
			if (currentCount >= maxCount || unconnectedComponents.Count == 0)
			{
				return;
			}
			IControllerComponent foundComponent = null;
			IList<IControllerComponent> fixChain = null;
			foreach (var unconnectedComponent in unconnectedComponents.Where((IControllerComponent c) => IsSupplyConnectionAllowed(component, c)))
			{
				IList<IControllerComponent> supplyChain = ConnectionHelper.GetFixSupplyLinkChain(unconnectedComponent, temporaryConnections);
				if (currentCount + 1 + supplyChain.Count <= maxCount)
				{
					foundComponent = unconnectedComponent;
					fixChain = supplyChain;
					break;
				}
			}
			if (foundComponent != null)
			{
				CreateConnection(component, 0, foundComponent, 0, "SupplyLink");
				// The chosen component is removed from the shared list, so it cannot be linked
				// twice. Whatever stays in the list afterwards is reported as missing by
				// CreateSupplyLinks.
				unconnectedComponents.Remove(foundComponent);
				if (fixChain.Count == 0)
				{
					ConnectSupplyRequiredComponents(foundComponent, maxCount, currentCount + 1, unconnectedComponents);
				}
				else
				{
					ConnectSupplyRequiredComponents(fixChain[fixChain.Count - 1], maxCount, currentCount + 1 + fixChain.Count, unconnectedComponents);
				}
			}
		}

		/// <summary>
		/// Only each group's first connector is checked with CanConnect against a sink. When it
		/// passes, the other members of the group are connected to that sink without their own
		/// check. Connect returns null for members with unsuitable roles, and those are left out of
		/// the result.
		/// </summary>
		private IList<Connection> ConnectWithMultipleBaseObjects(IEnumerable<Connector> sources, IList<Connector> sinks)
		{
			var connections = new List<Connection>();
			foreach (IList<Connector> group in GroupByIdIndexAndChannel(sources))
			{
				Connector representative = group[0];
				foreach (Connector sink in sinks)
				{
					Connector actualSource = ((representative.Role == ConnectionRole.Source) ? representative : sink);
					Connector actualSink = ((representative.Role == ConnectionRole.Source) ? sink : representative);
					if (CanConnect(actualSource, actualSink))
					{
						Connection cnn = Connect(actualSource, actualSink);
						if (cnn != null)
						{
							connections.Add(cnn);
						}
						for (int i = 1; i < group.Count; i++)
						{
							Connector member = group[i];
							actualSource = ((member.Role == ConnectionRole.Source) ? member : sink);
							actualSink = ((member.Role == ConnectionRole.Source) ? sink : member);
							cnn = Connect(actualSource, actualSink);
							if (cnn != null)
							{
								connections.Add(cnn);
							}
						}
					}
				}
			}
			return connections;
		}

		/// <summary>
		/// Tries every source and sink pair. The role of the connector from the first list decides
		/// which side is the real source.
		/// </summary>
		private IList<Connection> ConnectWithOneBase(IEnumerable<Connector> sources, IList<Connector> sinks)
		{
			var connections = new List<Connection>();
			foreach (Connector source in sources)
			{
				foreach (Connector sink in sinks)
				{
					Connector actualSource = ((source.Role == ConnectionRole.Source) ? source : sink);
					Connector actualSink = ((source.Role == ConnectionRole.Source) ? sink : source);
					if (CanConnect(actualSource, actualSink))
					{
						Connection cnn = Connect(actualSource, actualSink);
						if (cnn != null)
						{
							connections.Add(cnn);
						}
					}
				}
			}
			return connections;
		}

		/// <summary>
		/// Gives each supply that has no ballast resistor link the first remaining resistor that
		/// suits it, otherwise the first remaining resistor. A non-SR supply prefers power of 1000
		/// or more, an SR supply power from 0 to 1000. For example, a non-SR supply facing powers
		/// [500, 1500] takes 1500; an SR supply facing only [1500] falls back to it. Each resistor
		/// is used once.
		/// </summary>
		private void CreateBallastResistorLinks()
		{
			IList<IControllerComponent> existingSortedSupplies = GetResistorsInOrderOfKinematicMachines(Controller);
			foreach (IControllerComponent supply in sortedComponents.Where((IControllerComponent c) => madaServices.IsSupply(c) && !temporaryConnections.HasExistingNotDeletedConnections(c, "BallastResistorLink")).ToList())
			{
				bool isConnected = false;
				for (int j = 0; j < existingSortedSupplies.Count; j++)
				{
					IControllerComponent resistor = existingSortedSupplies[j];
					int providedBallastResistorPower = ConnectionHelper.GetProvidedBallastResistorPower(resistor, madaFactory, madaServices);
					if (IsPreferedResistorForSupply(supply, providedBallastResistorPower))
					{
						CreateConnection(supply, 0, resistor, 0, "BallastResistorLink");
						existingSortedSupplies.RemoveAt(j);
						isConnected = true;
						break;
					}
				}
				if (!isConnected && existingSortedSupplies.Count > 0)
				{
					CreateConnection(supply, 0, existingSortedSupplies[0], 0, "BallastResistorLink");
					existingSortedSupplies.RemoveAt(0);
				}
			}
			// The supplies are filtered again after the links were made, so only the ones still
			// without a resistor are recorded as missing.
			foreach (IControllerComponent unconnectedSupply in sortedComponents.Where((IControllerComponent c) => madaServices.IsSupply(c) && !temporaryConnections.HasExistingNotDeletedConnections(c, "BallastResistorLink")).ToList())
			{
				missingConnections.Add(new MissingConnection("BallastResistorLink", ConnectionRole.Source, unconnectedSupply));
			}
		}

		/// <summary>
		/// Adds the connection straight to the controller instead of the temporary set; only
		/// Connect uses this overload.
		/// </summary>
		private IInterfaceConnection CreateConnection(INamedDomainObject source, INamedDomainObject sink, string id)
		{
			IInterfaceConnection intConnection = connectionCreator.CreateConnection(source, sink, id);
			return (IInterfaceConnection)Controller.Connections.Add(intConnection);
		}

		/// <summary>
		/// Orients the link by the descriptor's role: when the object is the Source, it is the
		/// source on channel 0 and the component gets channelIndex; otherwise the component is the
		/// source on channelIndex and the object is the sink on channel 0.
		/// </summary>
		private void CreateConnection(INamedDomainObject domainObject, INamedDomainObject component, ConnectionDescriptor requiredConnection, int channelIndex)
		{
			if (requiredConnection.ConnectionRole == ConnectionRole.Source)
			{
				CreateConnection(domainObject, 0, component, channelIndex, requiredConnection.ConnectionId);
			}
			else
			{
				CreateConnection(component, channelIndex, domainObject, 0, requiredConnection.ConnectionId);
			}
		}

		/// <summary>
		/// Every automatic link goes into the temporary set and reaches the controller only through
		/// CommitChanges in RefreshConnections.
		/// </summary>
		private void CreateConnection(INamedDomainObject source, int sourceChannelIndex, INamedDomainObject sink, int sinkChannelIndex, string connectionId)
		{
			temporaryConnections.CreateConnection(source, sourceChannelIndex, sink, sinkChannelIndex, connectionId);
		}

		/// <summary>
		/// Connects coupling groups that have at least one drive that is not simulated. Within each
		/// CouplingDrives, drives are taken in descending order of minimum required current, so the
		/// most demanding drive picks the servo and resolver. The later drives then reuse that
		/// component and channel through the shared result. Once a group type fails, it is not
		/// tried again for the remaining drives.
		/// </summary>
		private void CreateCouplingGroupLinks(IEnumerable<IKinematicMachine> kinematicMachines)
		{
			foreach (CouplingGroup couplingGroup in madaServices.GetCouplingGroups(kinematicMachines))
			{
				if (AreAllDrivesSimulated(couplingGroup))
				{
					continue;
				}
				foreach (CouplingDrives drives in couplingGroup.Drives)
				{
					NodeConnectionResult servoBrakeConnection = null;
					NodeConnectionResult resolver = null;
					NodeConnectionResult resolverForceSensor = null;
					bool servoBrakeFailed = false;
					bool resolverFailed = false;
					bool forceSensorFailed = false;
					IList<IControllerComponent> orderedResolvers = null;
					foreach (IDrive drive in drives.Drives.OrderByDescending((IDrive x) => madaServices.GetMinimumRequiredCurrent(x, madaServices.GetIntermediateCircuitVoltage(x.GetNode().KinematicMachine))))
					{
						IKinematicNode node = drive.GetNode();
						foreach (var connections in from c in madaServices.GetCompatibleConnections(drive)
							group c by ConnectionHelper.GetConnectionGroupId(c.ConnectionId))
						{
							IKinematicMachineServices kinematicMachineServices = madaServices.GetKinematicMachineServices((IKinematicMachine)node.Parent);
							// Only descriptors belonging to this drive are used, so descriptors of
							// other objects in the compatible set are not connected here.
							List<ConnectionDescriptor> requiredConnections = connections.Where((ConnectionDescriptor c) => drive.Equals(c.BaseObject)).ToList();
							switch (connections.Key)
							{
								case "ServoBrake":
								{
									if (servoBrakeFailed)
									{
										break;
									}
									IList<IControllerComponent> orderedServos = madaServices.GetConnectableComponents(Controller, requiredConnections);
									orderedServos = ConnectionHelper.OrderServoConnections(orderedServos, kinematicMachineServices, madaServices, topology, Controller, temporaryConnections);
									servoBrakeConnection = ConnectCouplingNodeToComponent(node, drive, drives, requiredConnections.ToList(), orderedServos, servoBrakeConnection);
									servoBrakeFailed = servoBrakeConnection == null;
									break;
								}
								case "Resolver":
								{
									if (resolverFailed)
									{
										break;
									}
									orderedResolvers = madaServices.GetConnectableComponents(Controller, requiredConnections);
									orderedResolvers = ConnectionHelper.OrderRdcConnections(orderedResolvers, kinematicMachineServices, topology);
									resolver = ConnectCouplingNodeToComponent(node, drive, drives, requiredConnections, orderedResolvers, resolver);
									resolverFailed = resolver == null;
									break;
								}
								case "Force":
								{
									if (forceSensorFailed)
									{
										break;
									}
									IList<IControllerComponent> orderedForceSensors = madaServices.GetConnectableComponents(Controller, requiredConnections);
									// The resolver chosen for this coupling drive, if any, is
									// passed as fallback to the force sensor ordering, together
									// with the ordered resolver list.
									string preferredForceSensor = ForceSensorHelper.GetPreferredForceSensor(node);
									IControllerComponent fallBackComponent;
									if (resolver == null)
									{
										fallBackComponent = null;
									}
									else
									{
										fallBackComponent = resolver.Component as IControllerComponent;
									}
									orderedForceSensors = ConnectionHelper.OrderForceSensorConnections(orderedForceSensors, topology, preferredForceSensor, orderedResolvers, fallBackComponent);
									resolverForceSensor = ConnectCouplingNodeToComponent(node, drive, drives, requiredConnections, orderedForceSensors, resolverForceSensor);
									forceSensorFailed = resolverForceSensor == null;
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Connects the drives of one machine that are not simulated and not in a decoupling node.
		/// Preferred connections from the database come first; then each connection group of each
		/// drive goes through the general search with servos, resolvers or force sensors ordered
		/// for that group.
		/// </summary>
		private void CreateDriveLinks(IKinematicMachine machine)
		{
			ControllerGenerationType controllerGenerationType = machine.Controller.GetControllerGenerationType();
			IKinematicMachineServices machineServices = madaServices.GetKinematicMachineServices(machine);
			IList<IDrive> drives = GetDrivesToConnect(machine);
			IDictionary<IDrive, IDrivePreferredConnections> preferredConnections = madaServices.DataBase.GetPreferredDriveConnections(machine, controllerGenerationType);
			if (preferredConnections != null && preferredConnections.Count > 0)
			{
				ConnectDrivesToPreferredComponents(drives, preferredConnections);
			}
			foreach (IDrive drive in drives)
			{
				foreach (var connections in from c in madaServices.GetCompatibleConnections(drive)
					group c by ConnectionHelper.GetConnectionGroupId(c.ConnectionId))
				{
					switch (connections.Key)
					{
						case "ServoBrake":
							{
								List<ConnectionDescriptor> requiredConnections = connections.ToList();
								IList<IControllerComponent> orderedServos = madaServices.GetConnectableComponents(Controller, requiredConnections);
								orderedServos = ConnectionHelper.OrderServoConnections(orderedServos, machineServices, madaServices, topology, Controller, temporaryConnections);
								ConnectDriveToComponent(drive, requiredConnections, orderedServos);
								break;
							}
						case "Resolver":
							{
								List<ConnectionDescriptor> requiredResolverConnections = connections.ToList();
								IList<IControllerComponent> orderedResolvers = madaServices.GetConnectableComponents(Controller, requiredResolverConnections);
								orderedResolvers = ConnectionHelper.OrderRdcConnections(orderedResolvers, machineServices, topology);
								ConnectDriveToComponent(drive, requiredResolverConnections, orderedResolvers);
								break;
							}
						case "Force":
							{
								List<ConnectionDescriptor> requriedForceSensorConnections = connections.ToList();
								IList<IControllerComponent> orderedWithForceSensor = madaServices.GetConnectableComponents(Controller, requriedForceSensorConnections);
								orderedWithForceSensor = ConnectionHelper.OrderForceSensorConnections(orderedWithForceSensor, topology, ForceSensorHelper.GetPreferredForceSensor(drive.KinematicNode), null, null);
								ConnectDriveToComponent(drive, requriedForceSensorConnections, orderedWithForceSensor);
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// For each resolver already linked to a drive of the machine, adds an "ActualPosition"
		/// link when it has none. The first free sink channel of any connectable object is used. If
		/// none is free, a missing Source connection is recorded for the resolver.
		/// </summary>
		private void CreateExternalResolverLinks(IKinematicMachine machine)
		{
			foreach (IKinematicNode kinematicNode in machine.KinematicNodes)
			{
				foreach (IDrive drive in kinematicNode.GetDrives())
				{
					foreach (IControllerComponent resolver in temporaryConnections.GetConnectionOpposites<IControllerComponent>("ResolverMotorLink", drive))
					{
						if (temporaryConnections.GetConnectionOpposites<IControllerComponent>("ActualPosition", resolver, ConnectionRole.Sink).Any())
						{
							continue;
						}
						bool connected = false;
						foreach (var connectableObject in madaServices.GetConnectableObjects(Controller, "ActualPosition", ConnectionRole.Sink))
						{
							foreach (int freeChannelIndex in ConnectionHelper.GetFreeChannelIndices(connectableObject, ConnectionRole.Sink, temporaryConnections))
							{
								CreateConnection(resolver, 0, connectableObject.BaseObject, freeChannelIndex, "ActualPosition");
								connected = true;
								break;
							}
							if (connected)
							{
								break;
							}
						}
						if (!connected)
						{
							missingConnections.Add(new MissingConnection("ActualPosition", ConnectionRole.Source, resolver));
						}
					}
				}
			}
		}

		/// <summary>
		/// Only conveyors that need fast measuring get a link, and only when they have none yet.
		/// The first free source channel of any provider is linked to the conveyor's channel 0.
		/// Otherwise a missing Sink connection is recorded for the conveyor.
		/// </summary>
		private void CreateFastMeasuringLink(IKinematicMachine conveyor)
		{
			if (!madaServices.IsConveyor(conveyor) || !NeedsFastMeasuringLink(conveyor))
			{
				return;
			}
			if (temporaryConnections.GetConnectionOpposites<IControllerComponent>("FastMeasuring", conveyor).FirstOrDefault() != null)
			{
				return;
			}
			foreach (ConnectionDescriptor connectableObject in madaServices.GetConnectableObjects(Controller, "FastMeasuring", ConnectionRole.Source).ToList())
			{
				foreach (int freeChannelIndex in ConnectionHelper.GetFreeChannelIndices(connectableObject, ConnectionRole.Source, temporaryConnections))
				{
					CreateConnection(connectableObject.BaseObject, freeChannelIndex, conveyor, 0, "FastMeasuring");
					return;
				}
			}
			missingConnections.Add(new MissingConnection("FastMeasuring", ConnectionRole.Sink, conveyor));
		}

		/// <summary>
		/// Links every channel variable of every fast-measuring provider to the same channel number
		/// on the controller, counting from 1. For example, 2 variables give channels 1 and 2. A
		/// missing entry for the controller is recorded only when there is no provider at all.
		/// </summary>
		private void CreateFastMeasuringLinks()
		{
			IList<ConnectionDescriptor> connectableObjects = madaServices.GetConnectableObjects(Controller, "FastMeasuring", ConnectionRole.Source);
			foreach (ConnectionDescriptor cd in connectableObjects)
			{
				for (int i = 1; i <= cd.Channel.ChannelVariables.Count; i++)
				{
					CreateConnection(cd.BaseObject, i, Controller, i, "FastMeasuringInputLink");
				}
			}
			if (!connectableObjects.Any())
			{
				missingConnections.Add(new MissingConnection("FastMeasuringInputLink", ConnectionRole.Sink, Controller));
			}
		}

		/// <summary>
		/// Checks each coupling resolver group by its first connection: if the master drive is not
		/// allowed on that Rdc channel, one error covers the group. The channel in the message is
		/// shown one-based, so channel 6 appears as 7.
		/// </summary>
		private void CreateInvalidCouplingReferenceSinusGroupErrors()
		{
			foreach (IList<Connection> group in GetGroupedRdcCouplingGroupConnections().Values)
			{
				var node = (IKinematicNode)group[0].Source.BaseObject;
				var component = (IControllerComponent)group[0].Sink.BaseObject;
				if (!ConnectionHelper.IsConnectionAllowed(node.MasterDrive, component, group[0].Sink.ChannelIndex, madaFactory, madaServices, temporaryConnections, false))
				{
					AddConnectionError(ConnectionErrorType.InvalidResolverChannelForCouplingGroup, ConnectionErrorSeverity.Error, node, group, "InvalidResolverChannelForCouplingGroup", group[0].Sink.ChannelIndex + 1);
				}
			}
		}

		private void CreateMissingBallastResistorError(IControllerComponent supply, IEnumerable<MissingConnection> connections)
		{
			AddConnectionError(ConnectionErrorType.MissingBallastResistor, ConnectionErrorSeverity.Error, supply, connections, "MissingBallastResistor", supply.DisplayName);
		}

		private void CreateMissingFastMeasuringId(INamedDomainObject baseObject, IEnumerable<MissingConnection> connections)
		{
			AddConnectionError(ConnectionErrorType.NoCabineInterfaceBoard, ConnectionErrorSeverity.Error, baseObject, connections, "NoCibFound", baseObject);
		}

		private void CreateMissingFastMeasuringLinkId(INamedDomainObject baseObject, IEnumerable<MissingConnection> connections)
		{
			AddConnectionError(ConnectionErrorType.MissingFastMeasuringChannel, ConnectionErrorSeverity.Error, baseObject, connections, "MissingFastMeasuringChannel", baseObject);
		}

		/// <summary>
		/// A drive gets the message with its index and name. A kinematic node gets the
		/// coupling-group message, and any other object gets no error.
		/// </summary>
		private void CreateMissingPositionSensorError(INamedDomainObject domainObject, IEnumerable<MissingConnection> connections)
		{
			var drive = domainObject as IDrive;
			IKinematicNode machine = null;
			if (drive == null)
			{
				machine = domainObject as IKinematicNode;
				if (machine == null)
				{
					return;
				}
				drive = machine.MasterDrive;
			}
			if (machine != null)
			{
				AddConnectionError(ConnectionErrorType.MissingSensorResolver, ConnectionErrorSeverity.Error, domainObject, connections, "MissingSensorResolverForCouplingGroup");
				return;
			}
			GetDriveNameInfos(drive, out var name, out var index);
			AddConnectionError(ConnectionErrorType.MissingSensorResolver, ConnectionErrorSeverity.Error, domainObject, connections, "MissingSensorResolver", index, name);
		}

		private void CreateMissingPositionSensorError(IControllerComponent resolver, IEnumerable<MissingConnection> connections)
		{
			if (resolver.ComponentType == "PositionTracker")
			{
				AddConnectionError(ConnectionErrorType.MissingSensorResolver, ConnectionErrorSeverity.Error, resolver, connections, "MissingPositionTrackerResolver", resolver.DisplayName);
			}
			else
			{
				AddConnectionError(ConnectionErrorType.MissingSensorResolver, ConnectionErrorSeverity.Error, resolver, connections, "MissingExternalSensorResolver", resolver.DisplayName);
			}
		}

		private void CreateMissingPositionTrackerError(INamedDomainObject domainObject, IEnumerable<MissingConnection> connections)
		{
			AddConnectionError(ConnectionErrorType.MissingPositionTracker, ConnectionErrorSeverity.Error, domainObject, connections, "MissingPositionTracker", domainObject);
		}

		/// <summary>
		/// Explains why a servo is missing by testing the drive against every free channel of every
		/// "BrakeLink" counterpart. The most specific state found wins, in this order: wrong supply
		/// voltage, wrong ballast resistor, no ballast resistor, minimum current not reached. If
		/// none applies, a plain missing-servo error is recorded, the coupling-group variant for
		/// nodes. The drive must have a "BrakeLink" descriptor, since First throws otherwise.
		/// </summary>
		private void CreateMissingServoError(INamedDomainObject domainObject, IEnumerable<MissingConnection> connections)
		{
			var drive = domainObject as IDrive;
			IKinematicNode machine = null;
			if (drive == null)
			{
				machine = domainObject as IKinematicNode;
				if (machine == null)
				{
					return;
				}
				drive = machine.MasterDrive;
			}
			GetDriveNameInfos(drive, out var name, out var index);
			ConnectionDescriptor cnn = madaServices.GetCompatibleConnections(drive).First((ConnectionDescriptor c) => c.ConnectionId == "BrakeLink");
			var conns = madaServices.GetConnectableObjects(Controller, "BrakeLink", ConnectionHelper.Invert(cnn.ConnectionRole)).ToList();
			IList<DriveServoConnectionState> connectstates = new List<DriveServoConnectionState>();
			foreach (ConnectionDescriptor conn in conns)
			{
				foreach (int chan in ConnectionHelper.GetFreeChannelIndices(conn, ConnectionHelper.Invert(cnn.ConnectionRole), temporaryConnections))
				{
					connectstates.Add(ConnectionHelper.IsDriveServoConnectionAllowed(drive, (IControllerComponent)conn.BaseObject, chan, madaFactory, madaServices, temporaryConnections));
				}
			}
			if (connectstates.Contains(DriveServoConnectionState.WrongSupplyVoltage))
			{
				AddConnectionError(ConnectionErrorType.UnsupportedSupplyVoltageForDrive, ConnectionErrorSeverity.Error, domainObject, connections, "UnsupportedSupplyVoltageForDrive", index, name, madaServices.GetControllersSupplyVoltage(Controller));
			}
			else if (connectstates.Contains(DriveServoConnectionState.WrongBallastResistor))
			{
				AddConnectionError(ConnectionErrorType.MissingServoWithCorrectBallastResistor, ConnectionErrorSeverity.Error, domainObject, connections, "MissingServoWithCorrectBallastResistor", index, name, ConnectionHelper.GetSupportedBallastResistorInfo(drive, madaFactory, madaServices));
			}
			else if (connectstates.Contains(DriveServoConnectionState.NoBallastResistor))
			{
				AddConnectionError(ConnectionErrorType.MissingServoWithCorrectBallastResistor, ConnectionErrorSeverity.Error, domainObject, connections, "MissingServoWithCorrectBallastResistor", index, name, ConnectionHelper.GetSupportedBallastResistorInfo(drive, madaFactory, madaServices));
			}
			else if (connectstates.Contains(DriveServoConnectionState.MinimumCurrentNotReached))
			{
				AddConnectionError(ConnectionErrorType.MissingServoWithCorrectCurrent, ConnectionErrorSeverity.Error, domainObject, connections, "MissingServoWithCorrectCurrent", index, name, ConnectionHelper.GetMinimumCurrentInfo(drive, Controller, madaServices));
			}
			else if (machine != null)
			{
				AddConnectionError(ConnectionErrorType.MissingServo, ConnectionErrorSeverity.Error, machine, connections, "MissingServoForCouplingGroup", name, ConnectionHelper.GetMinimumCurrentInfo(drive, Controller, madaServices));
			}
			else
			{
				AddConnectionError(ConnectionErrorType.MissingServo, ConnectionErrorSeverity.Error, domainObject, connections, "MissingServo", index, name, ConnectionHelper.GetMinimumCurrentInfo(drive, Controller, madaServices));
			}
		}

		private void CreateMissingSupplyLinkError(IControllerComponent servo, IEnumerable<MissingConnection> connections)
		{
			AddConnectionError(ConnectionErrorType.MissingSupplyLink, ConnectionErrorSeverity.Error, servo, connections, "MissingSupplyLink", servo.DisplayName);
		}

		/// <summary>
		/// A conveyor is linked as a whole, and only if it needs a position tracker. For other
		/// machines, each node that needs one is linked through its master drive, and nodes without
		/// a master drive are skipped.
		/// </summary>
		private void CreatePositionTrackerLinks(IKinematicMachine machine, IList<IControllerComponent> positionTrackers)
		{
			if (madaServices.IsConveyor(machine))
			{
				if (NeedsPositionTracker(machine))
				{
					ConnectObjectToPositionTracker(machine, positionTrackers);
				}
				return;
			}
			foreach (IKinematicNode node in machine.KinematicNodes)
			{
				if (PositionSensorHelper.NeedsPositionTracker(node) && node.MasterDrive != null)
				{
					ConnectObjectToPositionTracker(node.MasterDrive, positionTrackers);
				}
			}
		}

		/// <summary>
		/// Gives each position tracker without an "ActualPosition" link the first free sink
		/// channel, trying sinks in the order from GetSortedConnectableObjects. If none is found, a
		/// missing Source connection is recorded for the tracker.
		/// </summary>
		private void CreatePositionTrackerRdcLinks(IEnumerable<IControllerComponent> positionTrackers)
		{
			foreach (IControllerComponent posTracker in positionTrackers)
			{
				if (temporaryConnections.GetConnectionOpposites<IControllerComponent>("ActualPosition", posTracker, ConnectionRole.Sink).Any())
				{
					continue;
				}
				bool connected = false;
				foreach (ConnectionDescriptor posSink in GetSortedConnectableObjects(posTracker))
				{
					foreach (int freeChannelIndex in ConnectionHelper.GetFreeChannelIndices(posSink, ConnectionRole.Sink, temporaryConnections))
					{
						CreateConnection(posTracker, 0, posSink.BaseObject, freeChannelIndex, "ActualPosition");
						connected = true;
						break;
					}
					if (connected)
					{
						break;
					}
				}
				if (!connected)
				{
					missingConnections.Add(new MissingConnection("ActualPosition", ConnectionRole.Source, posTracker));
				}
			}
		}

		/// <summary>
		/// Links supplies to the components that need a supply link, in topology order. Components
		/// with a user-defined supply link are taken out before the loop, and those left over at
		/// the end are recorded as missing.
		/// </summary>
		private void CreateSupplyLinks()
		{
			var supplies = sortedComponents.Where((IControllerComponent c) => madaServices.IsSupply(c)).ToList();
			var servos = sortedComponents.Where((IControllerComponent c) => madaServices.IsSupplyLinkRequired(c)).ToList();
			// Computed before the user-defined components are removed: with at least two supplies
			// and at most two components needing supply, each supply takes only one link.
			bool allowSingleS = supplies.Count >= 2 && servos.Count <= 2;
			servos.RemoveAll((IControllerComponent s) => temporaryConnections.HasExistingUserDefinedConnections(ConnectionRole.Sink, s, "SupplyLink"));
			foreach (IControllerComponent supply in supplies)
			{
				// The limit counts links in a supply's chain; it is 2 by default and 1 for an SR
				// supply or when allowSingleS holds.
				int maxSupplyLinks = 2;
				if (ControllerComponentTypes.IsSRComponent(supply))
				{
					maxSupplyLinks = 1;
				}
				else if (allowSingleS)
				{
					maxSupplyLinks = 1;
				}
				// An existing fixed chain already counts against the limit, so the search
				// continues from its last element. For example, a supply whose fixed chain holds
				// one servo, with limit 2, may take one more link.
				IList<IControllerComponent> fixChain = ConnectionHelper.GetFixSupplyLinkChain(supply, temporaryConnections);
				if (fixChain.Count == 0)
				{
					ConnectSupplyRequiredComponents(supply, maxSupplyLinks, 0, servos);
				}
				else
				{
					ConnectSupplyRequiredComponents(fixChain[fixChain.Count - 1], maxSupplyLinks, fixChain.Count, servos);
				}
			}
			foreach (IControllerComponent servo in servos)
			{
				missingConnections.Add(new MissingConnection("SupplyLink", ConnectionRole.Sink, servo));
			}
		}

		/// <summary>
		/// Records the error that matches the drive-servo check for an existing servo connection. A
		/// node is checked through its master drive, and any other object type is ignored. States
		/// not listed in the switch record nothing. For MinimumCurrentNotReached the result is a
		/// warning, while the ballast resistor states are errors.
		/// </summary>
		private void CreateWrongServoError(INamedDomainObject domainObject, IControllerComponent servo, int channelIndex, IList<Connection> connections)
		{
			var drive = domainObject as IDrive;
			IKinematicNode machine = null;
			if (drive == null)
			{
				machine = domainObject as IKinematicNode;
				if (machine == null)
				{
					return;
				}
				drive = machine.MasterDrive;
			}
			GetDriveNameInfos(drive, out var name, out var index);
			switch (ConnectionHelper.IsDriveServoConnectionAllowed(drive, servo, channelIndex, madaFactory, madaServices, temporaryConnections))
			{
				case DriveServoConnectionState.MinimumCurrentNotReached:
					if (machine != null)
					{
						AddConnectionError(ConnectionErrorType.ServoWithLesserCurrent, ConnectionErrorSeverity.Warning, domainObject, connections, "ServoWithLesserCurrentForCouplingGroup", ConnectionHelper.GetProvidedCurrentInfo(servo, channelIndex, madaServices), name, ConnectionHelper.GetMinimumCurrentInfo(drive, Controller, madaServices));
					}
					else
					{
						AddConnectionError(ConnectionErrorType.ServoWithLesserCurrent, ConnectionErrorSeverity.Warning, domainObject, connections, "ServoWithLesserCurrent", index, name, ConnectionHelper.GetProvidedCurrentInfo(servo, channelIndex, madaServices), ConnectionHelper.GetMinimumCurrentInfo(drive, Controller, madaServices));
					}
					break;
				case DriveServoConnectionState.WrongBallastResistor:
					AddConnectionError(ConnectionErrorType.ServoWithWrongBallastResistor, ConnectionErrorSeverity.Error, domainObject, connections, "ServoWithWrongBallastResistor", index, name, ConnectionHelper.GetSupportedBallastResistorInfo(drive, madaFactory, madaServices), ConnectionHelper.GetProvidedBallastResistorInfo(servo, madaFactory, madaServices, temporaryConnections));
					break;
				case DriveServoConnectionState.NoBallastResistor:
					AddConnectionError(ConnectionErrorType.ServoWithNoBallastResistor, ConnectionErrorSeverity.Error, domainObject, connections, "ServoWithNoBallastResistor", index, name, ConnectionHelper.GetSupportedBallastResistorInfo(drive, madaFactory, madaServices));
					break;
			}
		}

		/// <summary>
		/// Checks each group of existing servo connections by its first connection only, in the
		/// strict mode. A failure becomes one error that carries the whole group.
		/// </summary>
		private void CreateWrongServoErrors()
		{
			foreach (KeyValuePair<string, IList<Connection>> group in GetGroupedServoConnections())
			{
				IList<Connection> connections = group.Value;
				if (connections[0].Sink.BaseObject is IKinematicNode node)
				{
					var servo = (IControllerComponent)connections[0].Source.BaseObject;
					if (!ConnectionHelper.IsConnectionAllowed(node.MasterDrive, servo, connections[0].Source.ChannelIndex, madaFactory, madaServices, temporaryConnections, true))
					{
						CreateWrongServoError(node, servo, connections[0].Source.ChannelIndex, connections);
					}
				}
				else if (connections[0].Sink.BaseObject is IDrive drive)
				{
					var driveServo = (IControllerComponent)connections[0].Source.BaseObject;
					if (!ConnectionHelper.IsConnectionAllowed(drive, driveServo, connections[0].Source.ChannelIndex, madaFactory, madaServices, temporaryConnections, true))
					{
						CreateWrongServoError(drive, driveServo, connections[0].Source.ChannelIndex, connections);
					}
				}
			}
		}

		/// <summary>
		/// Turns the missing-connection list into errors, one for each group from
		/// GroupMissingConnections. The error type comes from the connection group id of the
		/// group's first entry, and ids outside the listed groups produce no error.
		/// </summary>
		private void CreatMissingConnectionErrors()
		{
			foreach (IGrouping<string, MissingConnection> group in missingConnections.GroupBy(GroupMissingConnections))
			{
				var missingGroup = group.ToList();
				switch (ConnectionHelper.GetConnectionGroupId(missingGroup[0].ConnectionId))
				{
					case "SupplyLink":
						CreateMissingSupplyLinkError((IControllerComponent)missingGroup[0].BaseObject, missingGroup);
						break;
					case "BallastResistorLink":
						CreateMissingBallastResistorError((IControllerComponent)missingGroup[0].BaseObject, missingGroup);
						break;
					case "ServoBrake":
						CreateMissingServoError(missingGroup[0].BaseObject, missingGroup);
						break;
					case "FastMeasuringInputLink":
						CreateMissingFastMeasuringId(missingGroup[0].BaseObject, missingGroup);
						break;
					case "FastMeasuring":
						CreateMissingFastMeasuringLinkId(missingGroup[0].BaseObject, missingGroup);
						break;
					case "Resolver":
						{
							// Resolver gaps can belong to a component, such as a position tracker
							// or external resolver, or to a drive or node, and each gets a
							// different message.
							var component = missingGroup[0].BaseObject as IControllerComponent;
							if (component != null)
							{
								CreateMissingPositionSensorError(component, missingGroup);
							}
							else
							{
								CreateMissingPositionSensorError(missingGroup[0].BaseObject, missingGroup);
							}
							break;
						}
					case "ResolverMotorLink":
						CreateMissingPositionTrackerError(missingGroup[0].BaseObject, missingGroup);
						break;
				}
			}
		}

		private void GetDriveNameInfos(IDrive drive, out string axisName, out int index)
		{
			index = 1;
			var kinmode = drive.GetNode();
			axisName = kinmode.GetIdentifier();
		}

		/// <summary>
		/// Nodes where decoupling is possible are left to CreateCouplingGroupLinks, and simulated
		/// drives are skipped unless they have user-defined servo or resolver connections; see
		/// IsDriveSimulated.
		/// </summary>
		private IList<IDrive> GetDrivesToConnect(IKinematicMachine machine)
		{
			var ret = new List<IDrive>(9);
			foreach (IKinematicNode kinematicNode in machine.KinematicNodes)
			{
				if (kinematicNode.DecouplingPossible)
				{
					continue;
				}
				foreach (IDrive d in kinematicNode.GetDrives())
				{
					if (!IsDriveSimulated(d))
					{
						ret.Add(d);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Groups existing resolver-group connections from a coupling node to an Rdc or micro Rdc
		/// component by node, component and channel. The data comes from the controller's
		/// connections, not from the temporary set.
		/// </summary>
		private Dictionary<string, IList<Connection>> GetGroupedRdcCouplingGroupConnections()
		{
			var connections = new Dictionary<string, IList<Connection>>();
			foreach (Connection conn in GetConnections())
			{
				if (ConnectionHelper.GetConnectionGroupId(conn.ConnectionObject.ConnectionId) != "Resolver")
				{
					continue;
				}
				var node = conn.Source.BaseObject as IKinematicNode;
				var component = conn.Sink.BaseObject as IControllerComponent;
				if (node != null && component != null && ControllerComponentTypes.IsRdcOrMicroRdc(component) && madaServices.IsCouplingNode(node))
				{
					var key = "Node" + node.GetIdentifier() + "(" + conn.Sink.ChannelIndex + ")->-RDC" + conn.Sink.BaseObject.Name + "(" + conn.Sink.ChannelIndex + ")";
					IList<Connection> group;
					if (connections.TryGetValue(key, out group))
					{
						group.Add(conn);
						continue;
					}
					connections.Add(key, new List<Connection> { conn });
				}
			}
			return connections;
		}

		/// <summary>
		/// Groups existing servo-brake connections by servo, node or drive, and both channels, with
		/// keys such as "Servo1(0)-&gt;-Drive A1(0)". Connections whose sink is neither a node nor
		/// a drive are skipped.
		/// </summary>
		private Dictionary<string, IList<Connection>> GetGroupedServoConnections()
		{
			var connections = new Dictionary<string, IList<Connection>>();
			foreach (Connection conn in GetConnections())
			{
				if (ConnectionHelper.GetConnectionGroupId(conn.ConnectionObject.ConnectionId) != "ServoBrake")
				{
					continue;
				}
				IKinematicNode node = conn.Sink.BaseObject as IKinematicNode;
				IDrive drive = conn.Sink.BaseObject as IDrive;
				if (node == null && drive == null)
				{
					continue;
				}
				string key;
				if (node != null)
				{
					key = conn.Source.BaseObject.Name + "(" + conn.Source.ChannelIndex + ")->-Node" + node.GetIdentifier() + "(" + conn.Sink.ChannelIndex + ")";
				}
				else
				{
					key = conn.Source.BaseObject.Name + "(" + conn.Source.ChannelIndex + ")->-Drive" + drive.Name + "(" + conn.Sink.ChannelIndex + ")";
				}
				IList<Connection> group;
				if (connections.TryGetValue(key, out group))
				{
					group.Add(conn);
					continue;
				}
				connections.Add(key, new List<Connection> { conn });
			}
			return connections;
		}

		/// <summary>
		/// Returns the resistors that have no ballast resistor link yet, ordered for assignment.
		/// With more than one, each machine whose required pack power is above zero pulls the first
		/// resistor with exactly that provided power to the front, in machine order. Every other
		/// resistor follows in its original order.
		/// </summary>
		private List<IControllerComponent> GetResistorsInOrderOfKinematicMachines(IDeviceController controller)
		{
			var resistors = madaServices.GetBallastResistors(controller).Where((IControllerComponent b) => !temporaryConnections.HasExistingNotDeletedConnections(b, "BallastResistorLink")).ToList();
			var orderedResistors = new List<IControllerComponent>(resistors.Count);
			IEnvironmentContext context = madaFactory.GetEnvironmentContext(controller);
			if (resistors.Count > 1)
			{
				IEnumerable<int> requiredPowers = controller?.GetKinematicMachines()?.Select((IKinematicMachine km) => madaFactory.GetParameters<IKinematicMachineParametersKrc>(km, context).RequiredBallastResistorPack.Value);
				if (requiredPowers != null)
				{
					foreach (int required in requiredPowers)
					{
						if (required > 0)
						{
							IControllerComponent resistor = resistors.FirstOrDefault((IControllerComponent x) => ConnectionHelper.GetProvidedBallastResistorPower(x, madaFactory, madaServices) == required);
							if (resistor != null)
							{
								orderedResistors.Add(resistor);
								resistors.Remove(resistor);
							}
						}
					}
				}
			}
			orderedResistors.AddRange(resistors);
			return orderedResistors;
		}

		/// <summary>
		/// Returns the "ActualPosition" sinks unchanged when there is only one, or when the tracker
		/// has no source drive. Otherwise the node parameters decide the order: a set
		/// PositionTrackerRequired puts non-Rdc sinks first, and anything else puts Rdc sinks
		/// first.
		/// </summary>
		private IEnumerable<ConnectionDescriptor> GetSortedConnectableObjects(IControllerComponent positionTracker)
		{
			var positionSinks = madaServices.GetConnectableObjects(Controller, "ActualPosition", ConnectionRole.Sink).ToList();
			if (positionSinks.Count == 1)
			{
				return positionSinks;
			}
			IDrive relatedDrive = positionTracker.GetConnectionSources<IDrive, IInterfaceConnection>(null).FirstOrDefault();
			if (relatedDrive == null)
			{
				return positionSinks;
			}
			IKinematicNodeParametersKrc dtp = madaServices.ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(relatedDrive.KinematicNode, madaServices.EnvironmentContext);
			if (dtp.PositionTrackerRequired.Exists && dtp.PositionTrackerRequired.Value)
			{
				return GetSortedPositionSinks(positionSinks, rdcsFirst: false);
			}
			return GetSortedPositionSinks(positionSinks, rdcsFirst: true);
		}

		/// <summary>
		/// Splits the sinks into Rdc or micro Rdc ones and the rest, keeping the order within each
		/// part, and joins the two parts in the requested order.
		/// </summary>
		private IEnumerable<ConnectionDescriptor> GetSortedPositionSinks(IEnumerable<ConnectionDescriptor> positionSinks, bool rdcsFirst)
		{
			var rdcChannels = new List<ConnectionDescriptor>();
			var otherChannels = new List<ConnectionDescriptor>();
			foreach (ConnectionDescriptor sink in positionSinks)
			{
				if (!(sink.BaseObject is IControllerComponent component) || !ControllerComponentTypes.IsRdcOrMicroRdc(component))
				{
					otherChannels.Add(sink);
				}
				else
				{
					rdcChannels.Add(sink);
				}
			}
			if (rdcsFirst)
			{
				rdcChannels.AddRange(otherChannels);
				return rdcChannels;
			}
			otherChannels.AddRange(rdcChannels);
			return otherChannels;
		}

		/// <summary>
		/// Missing connections of decoupling nodes are grouped by coupling group id and connection
		/// group, so a coupling group gets one error. All other entries are grouped by their
		/// object's hash code and connection group.
		/// </summary>
		private string GroupMissingConnections(MissingConnection m)
		{
			var node = m.BaseObject as IKinematicNode;
			if (node != null && node.DecouplingPossible)
			{
				return node.CouplingGroupId + ";" + ConnectionHelper.GetConnectionGroupId(m.ConnectionId);
			}
			return m.BaseObject.GetHashCode() + ";" + ConnectionHelper.GetConnectionGroupId(m.ConnectionId);
		}

		private bool HasExistingUserDefinedConnections(INamedDomainObject domainObject, string connectionGroupId, ConnectionRole role)
		{
			foreach (string connectionId in ConnectionHelper.GetConnectionIdsForGroupId(connectionGroupId))
			{
				if (temporaryConnections.HasExistingUserDefinedConnections(role, domainObject, connectionId))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A drive counts as simulated only if its simulation mode is not None and it has no
		/// user-defined servo-brake sink or resolver source connections. For a decoupling node, the
		/// node must have none of these either. A user-defined link therefore keeps a simulated
		/// drive in the connection search.
		/// </summary>
		private bool IsDriveSimulated(IDrive drive)
		{
			if (madaServices.ParametersFactory.GetParameters<IDriveParameters>(drive, madaServices.EnvironmentContext).MotionDriverSimulation.Value == DriveSimulationMode.None)
			{
				return false;
			}
			if (HasExistingUserDefinedConnections(drive, "ServoBrake", ConnectionRole.Sink))
			{
				return false;
			}
			if (HasExistingUserDefinedConnections(drive, "Resolver", ConnectionRole.Source))
			{
				return false;
			}
			IKinematicNode node = drive.GetNode();
			if (node.DecouplingPossible)
			{
				if (HasExistingUserDefinedConnections(node, "ServoBrake", ConnectionRole.Sink))
				{
					return false;
				}
				if (HasExistingUserDefinedConnections(node, "Resolver", ConnectionRole.Source))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Power of exactly 1000 suits both kinds: non-SR supplies accept 1000 and more, SR
		/// supplies 0 to 1000.
		/// </summary>
		private bool IsPreferedResistorForSupply(IControllerComponent supply, int resistorPower)
		{
			if (!ControllerComponentTypes.IsSRComponent(supply))
			{
				return resistorPower >= 1000;
			}
			return resistorPower >= 0 && resistorPower <= 1000;
		}

		/// <summary>
		/// Supply links join only components of the same SR kind: both SR or both not.
		/// </summary>
		private bool IsSupplyConnectionAllowed(IControllerComponent component1, IControllerComponent component2)
		{
			return ControllerComponentTypes.IsSRComponent(component1) == ControllerComponentTypes.IsSRComponent(component2);
		}

		/// <summary>
		/// Rebuilds the error list from scratch. Missing-connection errors come first, then wrong
		/// servos, then invalid coupling resolver channels.
		/// </summary>
		private void RefreshConnectionErrors()
		{
			connectionErros.Clear();
			CreatMissingConnectionErrors();
			CreateWrongServoErrors();
			CreateInvalidCouplingReferenceSinusGroupErrors();
		}

		/// <summary>
		/// Runs one full rebuild in the order the later steps depend on. Drive links must exist
		/// before position trackers and external resolvers are linked, because those steps look up
		/// the links that drives made. The transaction is created only for a non-simulated run with
		/// added or deleted connections, and the finally block disposes it even if the commit
		/// throws.
		/// </summary>
		private void RefreshConnections(bool simulate)
		{
			missingConnections.Clear();
			ILandaliaTransaction commitCopyConnections = null;
			try
			{
				temporaryConnections = TemporaryConnections.GetExistingConnections(Controller);
				// Marking all non-user-defined links for deletion makes the steps below rebuild
				// them from scratch, while user-defined links stay and are respected.
				temporaryConnections.MarkNoneUserDefinedForDelete();
				topology = madaServices.GetControllerBusTopology(Controller);
				sortedComponents = ConnectionHelper.GetSortedControllerComponents(Controller, topology);
				CreateBallastResistorLinks();
				CreateSupplyLinks();
				CreateFastMeasuringLinks();
				IList<IKinematicMachine> kinematicMachines = madaServices.GetKinematicMachineSequence(Controller);
				foreach (IKinematicMachine machine in kinematicMachines)
				{
					CreateDriveLinks(machine);
				}
				List<IControllerComponent> positionSensors = sortedComponents.Where((IControllerComponent c) => c.ComponentType == "PositionTracker").ToList();
				CreatePositionTrackerRdcLinks(positionSensors);
				foreach (IKinematicMachine machine in kinematicMachines)
				{
					CreateExternalResolverLinks(machine);
					CreatePositionTrackerLinks(machine, positionSensors);
				}
				foreach (IKinematicMachine machine in kinematicMachines)
				{
					CreateFastMeasuringLink(machine);
				}
				CreateCouplingGroupLinks(kinematicMachines);
				if (!simulate && temporaryConnections.AddedCount + temporaryConnections.DeletedCount > 0)
				{
					commitCopyConnections = transactionService.GetTransaction(null, true);
					temporaryConnections.CommitChanges(Controller, connectionCreator);
					commitCopyConnections.Commit();
				}
			}
			finally
			{
				commitCopyConnections?.Dispose();
			}
		}

		/// <summary>
		/// Waits up to 5000 ms for the lock. If another refresh still holds it, this call logs a
		/// warning and returns without raising ConnectionsRefreshed. Bus synchronization only
		/// happens for non-simulated refreshes.
		/// </summary>
		private void RefreshDefaultConnections(bool simulate, string reason)
		{
			bool lockWasTaken = false;
			try
			{
				lockWasTaken = Monitor.TryEnter(sync, 5000);
				if (!lockWasTaken)
				{
					Logger.Warning("RefreshDefaultConnections skipped because another refresh is running: {0}", reason);
					return;
				}
				using (Logger.CreateBracket(string.Format("RefreshDefaultConnections: {0}", reason)))
				{
					if (!simulate && busSynchronization != null)
					{
						busSynchronization.Synchronize();
					}
					RefreshConnections(simulate);
					RefreshConnectionErrors();
				}
			}
			finally
			{
				if (lockWasTaken)
				{
					Monitor.Exit(sync);
				}
			}
			OnConnectionsRefreshed();
		}

		/// <summary>
		/// Yields free channel 6 first and 7 second when present, then the other free channels in
		/// their given order. For example, [2, 7, 6, 3] gives 6, 7, 2, 3. The yield makes it lazy,
		/// so it runs as the caller enumerates.
		/// </summary>
		private IEnumerable<int> SortForBestSinusGroupCouplingNodeIndices(IList<int> freeChannelIndices)
		{
			if (freeChannelIndices.Contains(6))
			{
				yield return 6;
			}
			if (freeChannelIndices.Contains(7))
			{
				yield return 7;
			}
			foreach (int c in freeChannelIndices)
			{
				if (c != 6 && c != 7)
				{
					yield return c;
				}
			}
		}

		/// <summary>
		/// Component and channel chosen for the first drive of a CouplingDrives; the later drives
		/// of the same coupling drives reuse them.
		/// </summary>
		private class NodeConnectionResult
		{
			public int ChannelIndex { get; set; }

			public INamedDomainObject Component { get; set; }
		}

		/// <summary>
		/// One connection that a refresh could not create: the object, the connection id and the
		/// role the object would have had.
		/// </summary>
		private class MissingConnection
		{
			public INamedDomainObject BaseObject { get; private set; }

			public string ConnectionId { get; private set; }

			public ConnectionRole Role { get; private set; }

			public MissingConnection(string connectionId, ConnectionRole role, INamedDomainObject baseObject)
			{
				ConnectionId = connectionId;
				Role = role;
				BaseObject = baseObject;
			}

			public override string ToString()
			{
				return $"ConnectionId: {ConnectionId}, BaseObject: {BaseObject}";
			}
		}
	}
}
