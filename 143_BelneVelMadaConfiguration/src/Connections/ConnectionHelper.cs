/*
 * Provides extension helpers that decide which controller components a drive may connect to, and
 * in what order candidates are offered. The data comes from a TemporaryConnections set, where
 * entries in the ToDelete state are mostly ignored, and from an EtherCAT topology that yields bus
 * position, vendor id, product code and parent port. SupplyLink connections are walked downstream
 * from a supply to collect its servos and upstream from a servo to find its supply. That supply in
 * turn leads to the ballast resistor whose power is compared with the kinematic machine's
 * requirement. The ordering helpers sort by vendor id, product code and bus index, then move
 * particular port-B devices or supplies to fixed positions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.MadaConfiguration.Connections
{
	internal static class ConnectionHelper
	{
		private const int LandaliaVendorId = 0x60F8; // = 24776 => vendor id as registered by the ethercat technology group

		public static void FillLinkedServos(this INamedDomainObject source, IList<IControllerComponent> linkedServos,
			TemporaryConnections temporaryConnections)
		{
			// Depth-first and pre-order: each sink is added before its own downstream servos. For
			// S→A→B and S→C the list becomes [A, B, C]. The list is only appended to, never
			// cleared, and sinks that are not controller components are skipped.
			foreach (var linkedServo in
				temporaryConnections.GetConnectionsFor("SupplyLink", ConnectionRole.Source, source)
					.Where(c => c.State != TemporaryConnectionState.ToDelete).Select(c => c.Connection.Sink).OfType<IControllerComponent>())
			{
				linkedServos.Add(linkedServo);
				FillLinkedServos(linkedServo, linkedServos, temporaryConnections);
			}
		}

		public static IControllerComponent FilterRdcConnections(this IEnumerable<IControllerComponent> connectableComponents,
			IPreferredConnection preferred, IEtherCatTopology topology)
		{
			foreach (var connectableComponent in connectableComponents)
			{
				// Matches when the preferred component text is a substring of the type. The result
				// is the first match in enumeration order whose topology occurrence also equals
				// the preferred index.
				if (connectableComponent.ComponentType != null &&
				    connectableComponent.ComponentType.Contains(preferred.Component))
				{
					var etherCatTopologyNode = topology.GetTopologyNode(connectableComponent.FieldBusDescriptions.FirstOrDefault());
					if (etherCatTopologyNode != null && etherCatTopologyNode.Occurrence == preferred.Index)
					{
						return connectableComponent;
					}
				}
			}

			return null;
		}

		public static IControllerComponent FilterServoConnections(
			 this IEnumerable<IControllerComponent> connectableComponents,
			 IPreferredConnection preferred, IEtherCatTopology topology)
		{
			foreach (var connectableComponent in connectableComponents)
			{
				// Unlike FilterRdcConnections, preferred.Component is used as a regular expression
				// pattern, so a plain type name also matches any type that contains it.
				if (!string.IsNullOrEmpty(connectableComponent.ComponentType) && Regex.IsMatch(connectableComponent.ComponentType, preferred.Component))
				{
					var etherCatTopologyNode = topology.GetTopologyNode(connectableComponent.FieldBusDescriptions.FirstOrDefault());
					if (etherCatTopologyNode != null && etherCatTopologyNode.Occurrence == preferred.Index)
					{
						return connectableComponent;
					}
				}
			}

			return null;
		}

		public static IControllerComponent GetBallastResistor(this IControllerComponent supplyOrServo, IMadaServices madaServices,
			TemporaryConnections temporaryConnections)
		{
			// A servo is first resolved to its supply, because the BallastResistorLink is attached
			// to the supply and not to the servo.
			var supply = supplyOrServo.GetSupplyForServo(madaServices, temporaryConnections);
			if (supply == null)
			{
				return null;
			}

			return temporaryConnections.GetConnectionOpposites<IControllerComponent>("BallastResistorLink", supply).FirstOrDefault();
		}

		public static int GetBusIndex(this IFieldBusDescription busDescription, IEtherCatTopology topology)
		{
			var node = topology.GetTopologyNode(busDescription);
			// Negating the auto-increment address and truncating to 16 bits turns it into a
			// position. An address of 0 gives 0, and 0xFFFE (or -2) gives 0 - 65534 = -65534,
			// which becomes 2 as a ushort. A component with no topology node gets int.MaxValue, so
			// it sorts after every placed device.
			return node != null ? (ushort)unchecked(0 - node.AutoIncrementAddress) : int.MaxValue;
		}

		public static string GetConnectionGroupId(string connectionId)
		{
			// GetConnectionIdsForGroupId is the inverse of this mapping. Any id outside the two
			// groups is its own group id.
			switch (connectionId)
			{
				case "ActualCommutation":
				case "ActualPosition":
				case "ActualVelocity":
					return "Resolver";
				case "BrakeLink":
				case "ServoLink":
					return "ServoBrake";
				default:
					return connectionId;
			}
		}

		public static IEnumerable<string> GetConnectionIdsForGroupId(string connectionGroupId)
		{
			// An unknown group id yields an empty sequence, not the id itself.
			switch (connectionGroupId)
			{
				case "Resolver":
					yield return "ActualCommutation";
					yield return "ActualPosition";
					yield return "ActualVelocity";
					break;
				case "ServoBrake":
					yield return "BrakeLink";
					yield return "ServoLink";
					break;
			}
		}

		/// <summary>
		/// Only the first found connection when going down the SupplyLink chain is considered being the 'fix connection'.
		/// All possible connections further down the supply chain are considered to be reconnectable.
		/// As an example: X -> A -> B -> C -> D  means that A is conceptually connected to X and vice versa.
		/// All connection further down from A like B,C or D reside well exclusive on A and also implicitly on X.
		/// At all times the target shall be, to add a new servo (to be connected to D) after A bus connection,
		/// a bus connection with X and then all servos connected downstream (in this example B,C and D).
		/// Mind: Not just next servo in row, because the motor/brake ballast resistor can vary among servos.
		/// </summary>
		public static IList<IControllerComponent> GetFixSupplyLinkChain(this IControllerComponent component,
	TemporaryConnections temporaryConnections)
		{
			// Only the components reached are collected, not the starting one. For X→A→B the
			// result is [A, B]. At each step the first existing user-defined SupplyLink with the
			// current component as source is followed, and the walk ends when none is found.
			var result = new List<IControllerComponent>(2);
			while (component != null)
			{
				var tempConnection = temporaryConnections.GetFirstExistingUserDefinedConnection(ConnectionRole.Source,
					component,
					"SupplyLink");
				if (tempConnection == null)
				{
					component = null;
				}
				else
				{
					component = (IControllerComponent)tempConnection.Connection.Sink;
					result.Add(component);
				}
			}

			return result;
		}

		public static IList<int> GetFreeChannelIndices(this ConnectionDescriptor connectionDescriptor,
			ConnectionRole connectionRole, TemporaryConnections temporaryConnections)
		{
			// Connections of both roles on the base object are gathered, but only the channel
			// index of the requested role is compared below.
			var usedChannelIndices = temporaryConnections.GetConnectionsFor(connectionDescriptor.ConnectionId, connectionDescriptor.BaseObject)
						   .Where(tc => tc.State != TemporaryConnectionState.ToDelete)
						   .Select(tc => tc.Connection)
						   .ToList();

			var result = new List<int>(10);
			// Builds the list of channels 0..MaxConnections-1 that no remaining connection
			// occupies. With MaxConnections 3 and sink index 1 in use, a Sink query returns [0,
			// 2].
			for (int index = 0; index < connectionDescriptor.MaxConnections; index++)
			{
				if (connectionRole == ConnectionRole.Sink)
				{
					if (usedChannelIndices.All(c => c.SinkChannelIndex != index))
					{
						result.Add(index);
					}
				}
				else
				{
					if (usedChannelIndices.All(c => c.SourceChannelIndex != index))
					{
						result.Add(index);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Trace the supply chain up-/downstream and return all servos.
		/// </summary>
		public static IList<IControllerComponent> GetLinkedServos(this IControllerComponent supply,
			TemporaryConnections temporaryConnections)
		{
			// The supply itself is not part of the result. Only servos reached through SupplyLink
			// connections where it or a descendant is the source are added.
			var result = new List<IControllerComponent>(3);

			FillLinkedServos(supply, result, temporaryConnections);
			return result;
		}

		public static string GetMinimumCurrentInfo(this IDrive drive, IDeviceController controller,
			IMadaServices madaServices)
		{
			var minimumCurrent = madaServices.GetMinimumRequiredCurrent(drive,
				madaServices.GetIntermediateCircuitVoltage(drive.GetNode().KinematicMachine));
			// A missing minimum current becomes "-". Otherwise the value is formatted with the
			// invariant culture.
			return minimumCurrent == null
				? "-"
				: minimumCurrent.Value.ToString(CultureInfo.InvariantCulture);
		}

		public static string GetProvidedBallastResistorInfo(this IControllerComponent servo,
			IMadaServicesFactory madaFactory, IMadaServices madaServices, TemporaryConnections temporaryConnections)
		{
			var ballastResistor = servo.GetBallastResistor(madaServices, temporaryConnections);
			if (ballastResistor == null)
			{
				return "-";
			}

			// The integer power is divided by 1000 and shown with two decimals, so 2500 becomes
			// "2.50".
			return (ballastResistor.GetProvidedBallastResistorPower(madaFactory, madaServices) / 1000.0).ToString("0.00");
		}

		public static int GetProvidedBallastResistorPower(this IControllerComponent ballastResistor,
			IMadaServicesFactory madaFactory, IMadaServices madaServices)
		{
			var parameters =
				madaFactory.GetParameters<IBallastResistorPackParameters>(ballastResistor, madaServices.EnvironmentContext);
			return parameters.Power.Value;
		}

		public static string GetProvidedCurrentInfo(this IControllerComponent servo, int channelIndex,
			IMadaServices madaServices)
		{
			// Uses the same current lookup as IsDriveServoConnectionAllowed, so the displayed
			// value matches the value that decides the connection state.
			var providedCurrent = madaServices.GetCurrent(servo, channelIndex);
			if (providedCurrent == null)
			{
				return "-";
			}

			return providedCurrent.Value.ToString();
		}

		public static int GetRequiredBallastResistorPower(this IKinematicMachine machine, IMadaServicesFactory madaFactory,
			IMadaServices madaServices)
		{
			var parameters =
				madaFactory.GetParameters<IKinematicMachineParametersKrc>(machine, madaServices.EnvironmentContext);
			return parameters.RequiredBallastResistorPack.Value;
		}

		/// <summary>
		/// Retrieves the topology ordered controller components that are currently part of the device controller.
		/// </summary>
		public static IList<IControllerComponent> GetSortedControllerComponents(this IDeviceController controller,
			IEtherCatTopology topology)
		{
			// Without a topology the controller's own order is kept.
			if (topology == null)
			{
				return controller.ControllerComponents.ToList();
			}

			return
				controller.ControllerComponents.OrderBy(c =>
				{
					if (c.FieldBusDescriptions.Count == 0)
					{
						return int.MaxValue;
					}

					var node = topology.GetTopologyNode(c.FieldBusDescriptions[0]);
					return node != null ? node.Occurrence : int.MaxValue;
				}).ToList();
		}

		public static IControllerComponent GetSupplyForServo(this IControllerComponent servo, IMadaServices madaServices,
			TemporaryConnections temporaryConnections)
		{
			// Walks SupplyLink opposites until a supply is reached. A component that already is a
			// supply is returned unchanged, and the result is null when the chain ends before any
			// supply.
			while (servo != null && !madaServices.IsSupply(servo))
			{
				servo = temporaryConnections.GetConnectionOpposites<IControllerComponent>("SupplyLink", servo, ConnectionRole.Source).FirstOrDefault();
			}

			return servo;
		}

		public static string GetSupportedBallastResistorInfo(this IDrive drive, IMadaServicesFactory madaFactory,
			IMadaServices madaServices)
		{
			// Same scaling as the provided value: a requirement of 2000 shows as "2.00", so both
			// figures can be compared side by side.
			return (drive.GetNode().KinematicMachine.GetRequiredBallastResistorPower(madaFactory, madaServices) / 1000.0).ToString("0.00");
		}

		public static ConnectionRole Invert(this ConnectionRole role)
		{
			// Any role other than Sink maps to Sink.
			return role == ConnectionRole.Sink ? ConnectionRole.Source : ConnectionRole.Sink;
		}

		public static bool IsBallastResistorSupported(IDrive drive, IControllerComponent ballastResistor,
			IMadaServicesFactory madaFactory, IMadaServices madaServices)
		{
			var node = drive.GetNode();
			if (node == null)
			{
				return false;
			}

			var requiredBallastResistorPower = GetRequiredBallastResistorPower(node.KinematicMachine, madaFactory, madaServices);
			var providedBallastResistorPower = GetProvidedBallastResistorPower(ballastResistor, madaFactory, madaServices);
			// Equal power is enough. A required 2000 against a provided 1500 returns false, while
			// 2000 against 2000 returns true.
			return requiredBallastResistorPower <= providedBallastResistorPower;
		}

		public static bool IsConnected(this INamedDomainObject domainObject, ConnectionDescriptor connection,
			TemporaryConnections temporaryConnections)
		{
			// The connection counts only while at least one matching entry is not marked ToDelete.
			return temporaryConnections.GetConnectionsFor(connection.ConnectionId, connection.ConnectionRole, domainObject)
				.Any(c => c.State != TemporaryConnectionState.ToDelete);
		}

		public static bool IsConnectionAllowed(this IDrive drive, INamedDomainObject opposite, int channelIndex,
			IMadaServicesFactory madaFactory, IMadaServices madaServices, TemporaryConnections temporaryConnections,
			bool strictMode = false)
		{
			var servo = opposite as IControllerComponent;
			// For servos, only the current and ballast checks count. In non-strict mode a servo
			// that supplies more current than needed on a robot is still accepted.
			if (servo != null && madaServices.IsServo(servo))
			{
				var state = drive.IsDriveServoConnectionAllowed(servo, channelIndex, madaFactory, madaServices,
					temporaryConnections);
				if (!strictMode)
				{
					return state == DriveServoConnectionState.Ok || state == DriveServoConnectionState.ServoOversized;
				}

				return state == DriveServoConnectionState.Ok;
			}

			var rdc = opposite as IControllerComponent;
			// An RDC is restricted only when the drive's kinematic node is a coupling node. Any
			// other opposite, including a non-servo component, is allowed.
			if (rdc != null && rdc.IsRdcOrMicroRdc() && madaServices.IsCouplingNode(drive.KinematicNode) &&
				 !IsCouplingGroupRdcConnectionAllowed(rdc, channelIndex, temporaryConnections))
			{
				return false;
			}

			return true;
		}

		public static bool IsConnectionAllowed(this IDrive drive, IControllerComponent component,
			ConnectionDescriptor requiredConnection, int channelIndex, IMadaServicesFactory madaFactory,
			IMadaServices madaServices, TemporaryConnections temporaryConnections)
		{
			// The opposite side of the required connection is looked up on the component. The
			// channel must still be free on that side before the drive-level rules are applied to
			// its base object.
			var connectableObject =
				madaServices.GetConnectableObject(component, requiredConnection.ConnectionId,
					requiredConnection.ConnectionRole.Invert());
			return connectableObject != null &&
				 connectableObject.GetFreeChannelIndices(requiredConnection.ConnectionRole.Invert(),
					 temporaryConnections).Contains(channelIndex) &&
				 drive.IsConnectionAllowed(connectableObject.BaseObject, channelIndex, madaFactory, madaServices,
					 temporaryConnections);
		}

		public static bool IsConnectionAllowedForAll(this IDrive drive, IList<ConnectionDescriptor> requiredConnections,
			IControllerComponent component, int channelIndex, IMadaServicesFactory madaFactory, IMadaServices madaServices,
			TemporaryConnections temporaryConnections)
		{
			bool result = true;
			// Stops at the first descriptor that fails. An empty list yields true.
			for (int i = 1; i < requiredConnections.Count; i++)
			{
				if (!drive.IsConnectionAllowed(component, requiredConnections[i], channelIndex, madaFactory, madaServices, temporaryConnections))
				{
					result = false;
					break;
				}
			}

			return result;
		}

		public static DriveServoConnectionState IsDriveServoConnectionAllowed(this IDrive drive, IControllerComponent servo,
			int channelIndex, IMadaServicesFactory madaFactory, IMadaServices madaServices,
			TemporaryConnections temporaryConnections)
		{
			// The checks run in a fixed order and the first failure decides the state. If the
			// voltage gives no minimum current the state is WrongSupplyVoltage, before any current
			// is even read.
			var minimumCurrent = madaServices.GetMinimumRequiredCurrent(drive,
				madaServices.GetIntermediateCircuitVoltage(drive.GetNode().KinematicMachine));
			if (minimumCurrent == null)
			{
				return DriveServoConnectionState.WrongSupplyVoltage;
			}

			var providedCurrent = madaServices.GetCurrent(servo, channelIndex);
			// A servo channel with no known current is treated like one with too little current.
			if (providedCurrent == null || providedCurrent.Value < minimumCurrent.Value)
			{
				return DriveServoConnectionState.MinimumCurrentNotReached;
			}

			var machine = drive.GetNode()?.KinematicMachine;
			// Oversizing is reported only for robots, so for other machines a larger current goes
			// on to the ballast checks.
			if (machine != null && 
			    madaServices.GetKinematicMachineServices(machine).IsRobot() &&
			    providedCurrent.Value > minimumCurrent.Value)
			{
				return DriveServoConnectionState.ServoOversized;
			}

			// The ballast checks run only after the current checks pass. In non-strict mode an
			// oversized robot servo is therefore accepted without a ballast check.
			var ballastResistor = servo.GetBallastResistor(madaServices, temporaryConnections);
			if (ballastResistor == null)
			{
				return DriveServoConnectionState.NoBallastResistor;
			}

			if (!IsBallastResistorSupported(drive, ballastResistor, madaFactory, madaServices))
			{
				return DriveServoConnectionState.WrongBallastResistor;
			}

			return DriveServoConnectionState.Ok;
		}

		public static bool IsOnCibPortB(this IControllerComponent component, IEtherCatTopology topology)
		{
			if (component == null || component.FieldBusDescriptions == null)
			{
				return false;
			}

			// If there are no descriptions, FirstOrDefault yields null, which the field-bus
			// overload turns into false.
			return component.FieldBusDescriptions.FirstOrDefault().IsOnCibPortB(topology);
		}

		public static bool IsOnKspPortB(this IControllerComponent component, IEtherCatTopology topology)
		{
			var fieldBusDescription = component?.FieldBusDescriptions?.FirstOrDefault();
			if (fieldBusDescription == null)
			{
				return false;
			}

			var node = topology.GetTopologyNode(fieldBusDescription);
			if (node == null)
			{
				return false;
			}

			// Climbs the parents of the device's node. At the first ancestor with the vendor id
			// and a product code accepted by IsC5Ksp, the answer is whether the child on this path
			// hangs on that ancestor's port "B". Reaching the root, or coming back to the first
			// parent, ends the search with false.
			var childNode = node;
			var parent = childNode.Parent;
			var startParent = parent;
			while (parent != null)
			{
				if (parent.VendorId == LandaliaVendorId)
				{
					if (IsC5Ksp(parent))
					{
						return childNode.ParentPort == "B";
					}
				}

				childNode = parent;
				parent = childNode.Parent;
				if (parent == startParent)
				{
					return false;
				}
			}

			return false;
		}

		public static bool IsC5Ksp(IEtherCatTopologyNode node)
		{
			// True for exactly the eight product codes listed. Only the product code is checked,
			// so callers test the vendor id first.
			switch (node.ProductCode)
			{
				case 0x80: // C5 KSP
				case 0x86: // C5 KSP
				case 0x81: // C5 KSP
				case 0x83: // C5 KSP
				case 0x87: // C5 KSP
				case 0x82: // C5 KSP
				case 0x84: // C5 KSP
				case 0x85: // C5 KSP
					return true;
			}

			return false;
		}

		public static bool IsOnCibPortB(this IFieldBusDescription fieldBusDescription, IEtherCatTopology topology)
		{
			if (fieldBusDescription == null)
			{
				return false;
			}

			var node = topology.GetTopologyNode(fieldBusDescription);
			if (node == null)
			{
				return false;
			}

			// Same upward walk as IsOnKspPortB, but the matching ancestor must have product code
			// 0x1 or 0x3.
			var childNode = node;
			var parent = childNode.Parent;
			var startParent = parent;
			while (parent != null)
			{
				if (parent.VendorId == LandaliaVendorId)
				{
					if (parent.ProductCode == 0x1 || parent.ProductCode == 0x3)
					{
						return childNode.ParentPort == "B";
					}
				}

				childNode = parent;
				parent = childNode.Parent;
				if (parent == startParent)
				{
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Sorting by vendor id
		/// </summary>
		public static IList<IControllerComponent> OrderByProductAndBusIndex(
			this IEnumerable<IControllerComponent> components, IEtherCatTopology topology)
		{
			var componentsList = components.ToList();
			componentsList.Sort((c1, c2) =>
			{
				var core1Db = c1.FieldBusDescriptions.FirstOrDefault();
				var core2Db = c2.FieldBusDescriptions.FirstOrDefault();
				// A component without a bus description gets uint.MaxValue for all three keys, so
				// it sorts behind everything. A present description with no topology node gets
				// int.MaxValue as its bus index, which is 2147483647 as a uint and still sorts
				// before a missing description.
				var productVendorId1 = core1Db != null ? core1Db.VendorId : unchecked((uint)-1);
				var productVendorId2 = core2Db != null ? core2Db.VendorId : unchecked((uint)-1);
				// The keys are compared in order: vendor id first, then product code, and bus
				// index only when both are equal.
				var compareVendorIdResult = productVendorId1.CompareTo(productVendorId2);
				if (compareVendorIdResult != 0)
					return compareVendorIdResult;
				var productCode1 = core1Db != null ? core1Db.ProductCode : unchecked((uint)-1);
				var productCode2 = core2Db != null ? core2Db.ProductCode : unchecked((uint)-1);
				var compareProductCodeResult = productCode1.CompareTo(productCode2);
				if (compareProductCodeResult != 0)
					return compareProductCodeResult;

				var busDescriptionIndex1 = core1Db != null ? unchecked((uint)core1Db.GetBusIndex(topology)) : unchecked((uint)-1);
				var busDescriptionIndex2 = core2Db != null ? unchecked((uint)core2Db.GetBusIndex(topology)) : unchecked((uint)-1);
				return busDescriptionIndex1.CompareTo(busDescriptionIndex2);
			});
			return componentsList;
		}

		public static IList<IControllerComponent> OrderForceSensorConnections(
		    this IEnumerable<IControllerComponent> components,
		    IEtherCatTopology topology, string preferredSensor, IList<IControllerComponent> connectableResolvers = null,
		    IControllerComponent axisConnectedResolver = null)
		{
			var componentsList = components.ToList();
			componentsList.Sort((c1, c2) =>
			{
				// Keys in order: the preferred sensor type first, then candidates below one of the
				// connectable resolvers, then the same vendor, product and bus index order as
				// OrderByProductAndBusIndex.
				if (!string.IsNullOrEmpty(preferredSensor))
				{
				    var compareValue1 = preferredSensor.Equals(c1.ComponentType) ? 1 : 2;
				    var compareValue2 = preferredSensor.Equals(c2.ComponentType) ? 1 : 2;
				    var compareComponentTypeResult = compareValue1.CompareTo(compareValue2);
					if (compareComponentTypeResult != 0)
						return compareComponentTypeResult;
				}

				// Rank 1 for candidates that have a connectable resolver somewhere above them in
				// the topology, rank 2 for the rest.
				var sdcRedundanceCompareValue1 =
				    HasAlreadyConnectedParentRdc(topology, c1, axisConnectedResolver, connectableResolvers) ? 1 : 2;
				var sdcRedundanceCompareValue2 =
				    HasAlreadyConnectedParentRdc(topology, c2, axisConnectedResolver, connectableResolvers) ? 1 : 2;
				var sdcRedundanceCompareResult = sdcRedundanceCompareValue1.CompareTo(sdcRedundanceCompareValue2);
			    if (sdcRedundanceCompareResult != 0)
			        return sdcRedundanceCompareResult;
			    
				var core1Db = c1.FieldBusDescriptions.FirstOrDefault();
				var core2Db = c2.FieldBusDescriptions.FirstOrDefault();
				var productVendorId1 = core1Db != null ? core1Db.VendorId : unchecked((uint)-1);
				var productVendorId2 = core2Db != null ? core2Db.VendorId : unchecked((uint)-1);
				var compareVendorIdResult = productVendorId1.CompareTo(productVendorId2);
				if (compareVendorIdResult != 0)
					return compareVendorIdResult;
				var productCode1 = core1Db != null ? core1Db.ProductCode : unchecked((uint)-1);
				var productCode2 = core2Db != null ? core2Db.ProductCode : unchecked((uint)-1);
				var compareProductCodeResult = productCode1.CompareTo(productCode2);
				if (compareProductCodeResult != 0)
					return compareProductCodeResult;

				var busDescriptionIndex1 = core1Db != null ? unchecked((uint)core1Db.GetBusIndex(topology)) : unchecked((uint)-1);
				var busDescriptionIndex2 = core2Db != null ? unchecked((uint)core2Db.GetBusIndex(topology)) : unchecked((uint)-1);
				return busDescriptionIndex1.CompareTo(busDescriptionIndex2);
			});

			return componentsList;
		}

		private static bool HasAlreadyConnectedParentRdc(IEtherCatTopology topology,
					IControllerComponent sdcCandidate, 
			       [CanBeNull]IControllerComponent axisConnectedResolver, 
			       [CanBeNull]IList<IControllerComponent> connectableResolvers)
		{
			// The resolver already connected to the axis is only tested for null. The search
			// itself compares against connectableResolvers.
			if (axisConnectedResolver == null)
			{
				return false;
			}

			if (connectableResolvers == null || !connectableResolvers.Any())
			{
				return false;
			}

			var node = topology.GetTopologyNode(sdcCandidate.FieldBusDescriptions.FirstOrDefault());
			if (node == null)
			{
				return false;
			}

			// The search starts at the candidate's parent, so the candidate never matches itself.
			// An ancestor matches when its SystemTag equals the SystemTag of any connectable
			// resolver's topology node.
			var searchNode = node.Parent;
			while (searchNode != null)
			{
				if (connectableResolvers.Any(c => searchNode.SystemTag == topology.GetTopologyNode(c.FieldBusDescriptions.FirstOrDefault())?.SystemTag))
				{
					return true;
				}

				searchNode = searchNode.Parent;
			}

			return false;
		}

		public static IList<IControllerComponent> OrderRdcConnections(
			this IEnumerable<IControllerComponent> connectableComponents, IKinematicMachineServices kinematicMachineServices,
			IEtherCatTopology topology)
		{
			// Starts from the vendor, product and bus index order and then moves at most one
			// port-B component. For KRC5 controllers it uses the KSP port check, and for others
			// the CIB port check.
			var result = OrderByProductAndBusIndex(connectableComponents, topology);
			var generation = kinematicMachineServices.KinematicMachine.Controller.GetControllerGenerationType();
			if (kinematicMachineServices.IsRobot() || 
			    GetExKinType(kinematicMachineServices) == ExKinType.ERSYS ||
			    kinematicMachineServices.GetKinematicRelationsResolver().IsToolKinematic())
			{
				// It is a robot or client eRSys. Move the SDC to the front of the sorted list.
				var lastCandidate = generation == ControllerGenerationType.Krc5
					? result.LastOrDefault(c => c.IsOnKspPortB(topology))
					: result.LastOrDefault(c => c.IsOnCibPortB(topology));
				if (lastCandidate != null)
				{
					result.Remove(lastCandidate);
					result.Insert(0, lastCandidate); // there can be only one --> to be connected first
				}
			}
			else
			{
				// It is a RDC or GSC. Move the SDC to the end of the sorted list.
				var firstCandidate = generation == ControllerGenerationType.Krc5
					? result.LastOrDefault(c => c.IsOnKspPortB(topology))
					: result.LastOrDefault(c => c.IsOnCibPortB(topology));
				if (firstCandidate != null)
				{
					result.Remove(firstCandidate);
					result.Insert(result.Count, firstCandidate);
				}
			}

			return result;
		}

		public static IList<IControllerComponent> OrderServoConnections(this IList<IControllerComponent> connectableComponents,
			IKinematicMachineServices kinematicMachineServices, IMadaServices madaServices, IEtherCatTopology topology,
			IDeviceController controller, TemporaryConnections temporaryConnections)
		{
			var result = new List<IControllerComponent>();
			// Supplies are handled in bus index order, and a supply without a bus description goes
			// last. Components not linked to any supply are dropped from the result.
			foreach (var supply in madaServices.GetSupplies(controller).OrderBy(s => 
				s.FieldBusDescriptions.Count > 0 ? GetBusIndex(s.FieldBusDescriptions[0], topology) : int.MaxValue))
			{
				var linkedServos = supply.GetLinkedServos(temporaryConnections);
				if (kinematicMachineServices.IsRobot() && 
				    !kinematicMachineServices.IsRobotType(RobotType.SixAxes))
				{
					// For S→A→B this gives [A, S, B]. With no linked servos, Math.Min puts the
					// supply at position 0.
					linkedServos.Insert(Math.Min(1, linkedServos.Count), supply);
				}
				else if (supply.ComponentType == "KPP3-20")
				{
					linkedServos.Insert(Math.Min(1, linkedServos.Count), supply);
				}
				else
				{
					// The downstream order is reversed and the supply is placed last. For S→A→B
					// this gives [B, A, S].
					linkedServos = linkedServos.Reverse().ToList();
					linkedServos.Add(supply);
				}

				result.AddRange(connectableComponents.Where(c => linkedServos.Contains(c))
					.OrderBy(c => linkedServos.IndexOf(c)));
			}

			return result;
		}

		private static BelneVel.MadaConfiguration.KrcTypes.ExKinType GetExKinType(IKinematicMachineServices kinematicMachineServices)
		{
			try
			{
				// Any exception is turned into NONE, so the ERSYS check in OrderRdcConnections
				// becomes false instead of throwing.
				return kinematicMachineServices.GetExKinType();
			}
			catch (Exception)
			{
				return BelneVel.MadaConfiguration.KrcTypes.ExKinType.NONE;
			}
		}

		private static bool IsCouplingGroupRdcConnectionAllowed(IControllerComponent rdc, int channelIndex,
			TemporaryConnections temporaryConnections)
		{
			// Channels below 6 form two groups, 0–2 and 3–5. Within a group, a channel is allowed
			// only when no other channel of that group already carries an ActualPosition
			// connection.
			if (channelIndex >= 6)
			{
				return true; // encoder port allows all connections
			}

			var usedIndices = temporaryConnections.GetConnectionsFor("ActualPosition", ConnectionRole.Sink, rdc).Where(c => c.State != TemporaryConnectionState.ToDelete).Select(c => c.Connection.SinkChannelIndex).ToList();
			// Examples: channel 1 with 0 in use returns false, and channel 1 with only 1 in use
			// returns true because the channel itself is excluded. Channel 4 with 0 in use returns
			// true. A negative index falls into the first group.
			if (channelIndex <= 2)
			{
				return !(new[] { 0, 1, 2 }.Where(i => i != channelIndex).Any(i => usedIndices.Contains(i)));
			}

			return !(new[] { 3, 4, 5 }.Where(i => i != channelIndex).Any(i => usedIndices.Contains(i)));
		}

	}
}
