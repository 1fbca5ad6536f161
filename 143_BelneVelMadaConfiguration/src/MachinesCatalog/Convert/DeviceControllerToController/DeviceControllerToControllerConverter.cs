/*
 * Converts a device controller and its kinematic machines into a Landalia Controller model.
 * ToController fills in the controller type, firmware and voltage, then gives each machine a
 * unique id, converts it to a machine variant and builds kinematic and axis-coupling relations
 * from those ids. If the bus topology has a root node, the tree is copied into a ControllerBus.
 * The connection manager's interface connections then become bus connections that point at
 * topology nodes and, for drives, at machine ids. The id dictionary is the shared state: it must
 * be complete before relations or drive references are built, because a lookup for an unmapped
 * machine returns null.
 */
using Landalia.MachineConfig.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine;
using Controller = Landalia.MachineConfig.Model.Controller;
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.MadaConfiguration.Connections;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.DeviceControllerToController
{
    /// <summary>
    /// The class holds no state; every call works only from the controller, services and connection
    /// manager passed in.
    /// </summary>
    public static class DeviceControllerToControllerConverter
    {
        /// <summary>
        /// Machine ids are assigned before relations and bus connections because both find machines
        /// by reference in the id map. Throws InvalidOperationException through GetControllerType
        /// when the controller type string is not a known name.
        /// </summary>
        public static Controller ToController(this IDeviceController wovController, IMadaServices madaServices, IMadaConnectionManager madaConnectionManager)
        {
            Controller controller = new Controller
            {
                ControllerType = GetControllerType(wovController),
                FirmwareVersion = wovController.FirmwareVersion,
                FirmwareType = GetFirmwareType(wovController),
                SupplyVoltage = wovController.GetVoltage().ToModelSupplyVoltage()
            };

            // extract machines

            var machineIds = new Dictionary<string, IKinematicMachine>(StringComparer.InvariantCultureIgnoreCase);
            var machinesInControllers = wovController.GetKinematicMachines();
            foreach (var machine in machinesInControllers)
            {
                // Id of a machine cannot be empty. Therefore we use the display name, the name or, if both are missing, a GUID
                var id   = machine.DisplayName != null ? machine.DisplayName  : machine.Name ?? Guid.NewGuid().ToString();
                // The map ignores case, so a second machine named "AXIS1" clashes with an earlier
                // "Axis1" and gets a fresh GUID instead, keeping keys unique so Add below does not
                // hit a duplicate name.
                if (machineIds.ContainsKey(id))
                {
                    id = Guid.NewGuid().ToString();
                }

                machineIds.Add(id, machine);
                // The reference id and the dictionary key are the same string, so relations and
                // drive references resolved through GetIdForKinematic point back to this entry.
                controller.Machines.Add(new MachineVariantReference()
                {
                    Id = id,
                    Variant = machine.ToMachineVariant(true)
                });
            }

            // A second pass is needed because a machine's parent or motion master may come later
            // in the sequence, and its id would not yet be in the map during the first loop.
            foreach (var machine in machinesInControllers)
            {
                // create relations in this machine
                controller.Relations.AddRange(CreateRelationsForMachine(machine, machineIds));
            }


            // controller and the manually assigned connections

            var topology = madaServices.GetControllerBusTopology(wovController);
            // With no topology or no root node the controller is returned with its machines and
            // relations but with no controller bus and no bus connections.
            if (topology?.Root == null)
            {
                return controller;
            }

            controller.ControllerBus = CreateControllerBus(topology);

            // Only connection objects that are IInterfaceConnection are kept; the list is
            // materialized because each of the four getters below filters it again.
            var manuallyAssignedConnecions = madaConnectionManager.GetConnections().Select(c => c.ConnectionObject).OfType<IInterfaceConnection>().ToList();
            controller.ControllerBusConnections.AddRange(CreateControllerBusConnections(manuallyAssignedConnecions, topology, machineIds));

            return controller;
        }

        /// <summary>
        /// Lazily yields connections grouped by kind in a fixed order: resolvers, then external
        /// resolvers and position trackers, then servo actors, then supply links. Nothing runs
        /// until AddRange enumerates it.
        /// </summary>
        private static IEnumerable<ControllerBusConnection> CreateControllerBusConnections(IList<IInterfaceConnection> connections, IEtherCatTopology topology, Dictionary<string, IKinematicMachine> ids)
        {
            // add resolvers
            foreach (var controllerBusConnection in GetResolverConnections(connections, topology, ids))
            {
                yield return controllerBusConnection;
            }
            foreach (var externalControllerBusConnection in GetExternalResolverConnections(connections, topology, ids))
            {
                yield return externalControllerBusConnection;
            }

            // add actors
            foreach (var servoConnection in GetServoConnections(connections, topology, ids))
            {
                yield return servoConnection;
            }

            // add eLinks
            foreach (var supplyLinkConnection in GetSupplyLinkConnections(connections, topology))
            {
                yield return supplyLinkConnection;
            }
        }

        private static IEnumerable<ControllerBusConnection> GetResolverConnections(IList<IInterfaceConnection> connections, IEtherCatTopology topology, Dictionary<string, IKinematicMachine> ids)
        {
            // Resolver links run from a drive to a controller component and are sorted by the
            // component's display name, then by channel index, so the output order does not depend
            // on the manager's order. Links whose source is not a drive or whose sink is not a
            // controller component are skipped.
            var resolvers = connections.Where(c => "ActualPosition".Equals(c.ConnectionId, StringComparison.InvariantCultureIgnoreCase)).OrderBy(c => c.Sink.DisplayName).ThenBy(c => c.SinkChannelIndex);
            foreach (var connection in resolvers)
            {
                IDrive drive = connection.Source as IDrive;
                if (drive != null)
                {
                    var device = connection.Sink as IControllerComponent;
                    if (device != null)
                    {
                        yield return CreateDriveDeviceConnection(ControllerBusConnectionType.Resolver, drive, device, connection.SinkChannelIndex, topology, ids);
                    }
                }
            }
        }

        private static IEnumerable<ControllerBusConnection> GetExternalResolverConnections(IList<IInterfaceConnection> connections, IEtherCatTopology topology, Dictionary<string, IKinematicMachine> ids)
        {
            // Unlike the plain resolver list, these keep the connection manager's order. Only
            // sinks whose component type is exactly "ExternalResolver" or "PositionTracker"
            // (case-sensitive) produce a connection; other types are dropped.
            foreach (var connection in connections.Where(c => "ResolverMotorLink".Equals(c.ConnectionId, StringComparison.InvariantCultureIgnoreCase)))
            {
                IDrive drive = connection.Source as IDrive;
                if (drive != null)
                {
                    IControllerComponent device = connection.Sink as IControllerComponent;
                    if (device != null)
                    {
                        // load external resolver

                        if (device.ComponentType == "ExternalResolver")
                        {
                            yield return CreateResolverConnection(drive, device, ControllerBusConnectionType.ExternalResolver, topology, ids);
                        }
                        else if (device.ComponentType == "PositionTracker")
                        {
                            yield return CreateResolverConnection(drive, device, ControllerBusConnectionType.PositionTracker, topology, ids);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The bus target is the device at the far end of the resolver's own ActualPosition link,
        /// with that link's sink channel, not the resolver itself. For a chain drive -&gt; external
        /// resolver -&gt; encoder on channel 2, the target is the encoder's node with ChannelIndex
        /// 2. With no such link only the source drive is set. SingleOrDefault throws if the
        /// resolver has more than one ActualPosition link.
        /// </summary>
        private static ControllerBusConnection CreateResolverConnection(IDrive drive, IControllerComponent resolver, ControllerBusConnectionType type, IEtherCatTopology topology, Dictionary<string, IKinematicMachine> ids)
        {
            // find the attached encoder

            var outgoingResolverConnection = resolver.GetConnections<IInterfaceConnection>(null).SingleOrDefault(i => "ActualPosition".Equals(i.ConnectionId, StringComparison.InvariantCultureIgnoreCase));
            // The direct cast of the sink throws InvalidCastException if the linked device is not
            // an IControllerComponent.
            return outgoingResolverConnection == null ? 
                CreateDriveDeviceConnection(type, drive, null, null, topology, ids) : 
                CreateDriveDeviceConnection(type, drive, (IControllerComponent)outgoingResolverConnection.Sink, outgoingResolverConnection.SinkChannelIndex, topology, ids);
        }

        private static IEnumerable<ControllerBusConnection> GetServoConnections(IList<IInterfaceConnection> connections, IEtherCatTopology topology, Dictionary<string, IKinematicMachine> ids)
        {
            // Servo links run the other way, from component to drive; they are sorted by the
            // component's display name and source channel, and the source channel becomes the
            // target device's channel index.
            var servoConnections = connections.Where(c => "ServoLink".Equals(c.ConnectionId, StringComparison.InvariantCultureIgnoreCase)).OrderBy(c => c.Source.DisplayName).ThenBy(c => c.SourceChannelIndex);
            foreach (var connection in servoConnections)
            {
                IControllerComponent component = connection.Source as IControllerComponent;
                if (component != null)
                {
                    IDrive drive = connection.Sink as IDrive;
                    if (drive != null)
                    {
                        yield return CreateDriveDeviceConnection(ControllerBusConnectionType.Actor, drive, component, connection.SourceChannelIndex, topology, ids);
                    }
                }
            }
        }

        private static IEnumerable<ControllerBusConnection> GetSupplyLinkConnections(IList<IInterfaceConnection> connections, IEtherCatTopology topology)
        {
            // Supply links between two controller components become ELinkOut connections without
            // channel indexes; a link is ignored if either end is not a controller component.
            foreach (var connection in connections.Where(c => "SupplyLink".Equals(c.ConnectionId, StringComparison.InvariantCultureIgnoreCase)))
            {
                var sourceComponent = connection.Source as IControllerComponent;
                if (sourceComponent != null)
                {
                    var sinkComponent = connection.Sink as IControllerComponent;
                    if (sinkComponent != null)
                    {
                        yield return CreateDeviceDeviceConnection(ControllerBusConnectionType.ELinkOut, sinkComponent, null, sourceComponent, null, topology);
                    }
                }
            }
        }

        /// <summary>
        /// Each component is resolved to its topology node through its first fieldbus description;
        /// a component with no node in the topology leaves that side null instead of failing. First
        /// throws if a component has no fieldbus descriptions.
        /// </summary>
        private static ControllerBusConnection CreateDeviceDeviceConnection(ControllerBusConnectionType type, IControllerComponent source, int? sourceChannelIndex, IControllerComponent target, int? targetChannelIndex, IEtherCatTopology topology)
        {
            var cc = new ControllerBusConnection
            {
                Type = type
            };

            IEtherCatTopologyNode node = topology.GetTopologyNode(source.FieldBusDescriptions.First());
            cc.SourceDevice = node == null ? null : CreateDeviceReference(node, sourceChannelIndex);
            
            node = topology.GetTopologyNode(target.FieldBusDescriptions.First());
            cc.TargetDevice = node == null ? null : CreateDeviceReference(node, targetChannelIndex);

            return cc;
        }

        /// <summary>
        /// SourceDrive is always set from the machine id map; the target device is set only when a
        /// component is given and found in the topology, so a connection may carry just a drive.
        /// </summary>
        private static ControllerBusConnection CreateDriveDeviceConnection(ControllerBusConnectionType type, IDrive drive, IControllerComponent component, int? componentChannelIndex, IEtherCatTopology topology, Dictionary<string, IKinematicMachine> ids)
        {
            var cc = new ControllerBusConnection
            {
                Type = type, 
                SourceDrive = CreateDriveReference(drive, ids)
            };

            if (component != null)
            {
                IEtherCatTopologyNode node = topology.GetTopologyNode(component.FieldBusDescriptions.First());
                cc.TargetDevice = node == null ? null : CreateDeviceReference(node, componentChannelIndex);
            }
                

            return cc;
        }

        /// <summary>
        /// A device is identified by the node's vendor id, product code and family occurrence, plus
        /// an optional channel index that stays null for supply links and for resolvers without an
        /// attached device.
        /// </summary>
        private static DeviceReference CreateDeviceReference(IEtherCatTopologyNode etherCatTopologyNode, int? channelIndex)
        {
            return new DeviceReference
            {
                VendorId = (int) etherCatTopologyNode.VendorId,
                ProductCode = (int)etherCatTopologyNode.ProductCode,
                Occurence = etherCatTopologyNode.FamilyOccurrence,
                ChannelIndex = channelIndex
            };
        }

        /// <summary>
        /// VariantId is null when the drive's node belongs to a machine that is not in the id map.
        /// DriveIndex is the drive's position among the node's drives, so the second of two drives
        /// gets 1, and IndexOf gives -1 if the drive is not found.
        /// </summary>
        private static DriveReference CreateDriveReference(IDrive drive, Dictionary<string, IKinematicMachine> ids)
        {
            var driveReference = new DriveReference();
            var node = drive.GetNode();
            driveReference.VariantId = GetIdForKinematic(ids, node.KinematicMachine);

            driveReference.AxisIndex = node.GetIndex(IndexScope.KinematicMachine, 0);
            driveReference.DriveIndex = node.GetDrives().ToList().IndexOf(drive);

            return driveReference;
        }

        private static ControllerBus CreateControllerBus(IEtherCatTopology topology)
        {
            return new ControllerBus
            {
                Root = CreateDevice(topology.Root)
            };
        }

        /// <summary>
        /// Recursively copies only the product code and vendor id of each node and of its ChildB,
        /// ChildC and ChildD subtrees; missing children stay null, and the recursion goes as deep
        /// as the tree.
        /// </summary>
        private static ControllerBusDevice CreateDevice(IEtherCatTopologyNode sourceDevice)
        {
            var controllerBusDevice = new ControllerBusDevice() { ProductCode = sourceDevice.ProductCode, VendorId = sourceDevice.VendorId};
            if (sourceDevice.ChildB != null)
            {
                controllerBusDevice.ChildB = CreateDevice(sourceDevice.ChildB);
            }
            if (sourceDevice.ChildC != null)
            {
                controllerBusDevice.ChildC = CreateDevice(sourceDevice.ChildC);
            }
            if (sourceDevice.ChildD != null)
            {
                controllerBusDevice.ChildD = CreateDevice(sourceDevice.ChildD);
            }

            return controllerBusDevice;
        }

        /// <summary>
        /// Yields at most one kinematic relation, if the parent kinematic has an id, plus one
        /// axis-coupling relation for each motion master that has an id; machines that are not in
        /// the map produce nothing.
        /// </summary>
        private static IEnumerable<MachineRelation> CreateRelationsForMachine(IKinematicMachine kinematicMachine, Dictionary<string, IKinematicMachine> usedIds)
        {
            var machineId = GetIdForKinematic(usedIds, kinematicMachine);

            // kinematic relation
            var parentKinematic = kinematicMachine.GetParentKinematic();
            if (parentKinematic != null)
            {
                var parentMachine = GetIdForKinematic(usedIds, parentKinematic);
                if (parentMachine != null)
                {
                    yield return new MachineRelation
                    {
                        ParentVariantId = machineId,
                        Type = MachineRelationType.Kinematic,
                        ChildVariantId = parentMachine
                    };
                }
            }

            // axis coupling
            foreach (var coupledMachine in kinematicMachine.MotionMasters)
            {
                var coupledMachineId = GetIdForKinematic(usedIds, coupledMachine);
                if (coupledMachineId != null)
                {
                    yield return new MachineRelation
                    {
                        ParentVariantId = machineId,
                        Type = MachineRelationType.AxisCoupling,
                        ChildVariantId = coupledMachineId
                    };
                }
            }
        }

        /// <summary>
        /// Matching ignores case and strips every leading V, so "vKRC4 sr" becomes "KRC4 SR" and
        /// maps to KRC4SR, and "KRC4 Generic" maps to the same value as "KRC4". A null or empty
        /// type gives Unknown; any other string throws and stops the whole conversion.
        /// </summary>
        private static ControllerType GetControllerType(IDeviceController wovController)
        {
            if (string.IsNullOrEmpty(wovController.ControllerType))
            {
                return ControllerType.Unknown;
            }

            switch (wovController.ControllerType.ToUpperInvariant().TrimStart('V'))
            {
                case "KRC4":
                    return ControllerType.KRC4Default;
                case "KRC4 EXTENDED":
                    return ControllerType.KRC4Extended;
                case "KRC4 SR":
                    return ControllerType.KRC4SR;
                case "KRC4 SS":
                    return ControllerType.KRC4SS;
                case "KRC4 SS2":
                    return ControllerType.KRC4SS2;
                case "KRC4 GENERIC":
                    return ControllerType.KRC4Default;
                case "KRC4 HEAVY DUTY":
                    return ControllerType.KRC4HeavyDuty;
                case "KRC5 MICRO":
                    return ControllerType.KRC5Micro;
                case "KRC5":
                    return ControllerType.KRC5Default;
                default:
                    throw new InvalidOperationException($"Unknown controller type \"{wovController.ControllerType}\".");
            }
        }

        /// <summary>
        /// The order of checks matters: the Sunrise check runs first, so a Sunrise controller whose
        /// type starts with V is still Sunrise. Otherwise a leading V in any case gives Kss, and
        /// everything else, including a null type, gives WSCT.
        /// </summary>
        private static FirmwareType GetFirmwareType(IDeviceController wovController)
        {
            if (wovController.IsSunriseController())
            {
                return FirmwareType.Sunrise;
            }
            else if (wovController.ControllerType != null && wovController.ControllerType.StartsWith("V", StringComparison.InvariantCultureIgnoreCase))
            {
                return FirmwareType.Kss;
            }

            return FirmwareType.WSCT;
        }

        /// <summary>
        /// Reverse lookup by Equals on the machine that returns the first matching key, or null. It
        /// scans the whole map, so every relation and drive reference repeats a scan whose cost
        /// grows with the number of machines.
        /// </summary>
        private static string GetIdForKinematic(Dictionary<string, IKinematicMachine> ids, IKinematicMachine machine)
        {
            foreach (var id in ids)
            {
                if (id.Value.Equals(machine))
                {
                    return id.Key;
                }
            }

            return null;
        }
    }
}
