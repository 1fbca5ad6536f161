/*
 * Extension helpers over a controller's field bus and drive model. A device's kind comes from the
 * ComponentType of the controller component that owns its field bus description. Buses are found
 * by node type and a fixed name fragment, and drive counts follow master and slave links
 * recursively. Current checks compare a controller's Currents with the CurrentToUse values of a
 * machine's drives. Property writes go through RefreshPropertyValue, which reports any change, so
 * ChangeEtherCatTopology raises its flag only on a real change.
 */
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.Atoms;
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.KinematicMachine;
using Syritia.Fdt.Container;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.Common
{
    public static class BusSyncExtensions
    {
        /// <summary>
        /// Both properties are always refreshed, because |= does not short-circuit. TopologyChanged
        /// is set when either property was created or changed, and it is not reset here.
        /// </summary>
        public static void ChangeEtherCatTopology(this IFieldBusNode fieldBusDevice, string parentGuid, string parentPort)
        {
            bool changed = false;

            changed |= fieldBusDevice.PropertiesRoot.RefreshPropertyValue("ParentGuid", parentGuid);
            changed |= fieldBusDevice.PropertiesRoot.RefreshPropertyValue("ParentPort", parentPort);

            if (changed)
            {
                fieldBusDevice.PropertiesRoot.SetValue("TopologyChanged", true);
            }
        }

        /// <summary>
        /// Compares by position: each required current must not exceed the servo's current at the
        /// same index. Required 40, 40 against 64, 32 fails at the second entry, while required 40
        /// against 64, 32 passes. A longer requirement list fails and an empty one passes.
        /// </summary>
        public static bool CouldHandleCurrent(this IList<int> requiredCurrent, IFieldBusNode servo)
        {
            var current = servo.GetCurrents().ToList();
            if (requiredCurrent.Count > current.Count)
            {
                return false;
            }

            return !requiredCurrent.Where((t, i) => t > current[i]).Any();
        }

        /// <summary>
        /// Any value other than the three named DTM kinds maps to None.
        /// </summary>
        public static FieldBusNodeType DtmTypeToNodeType(this DtmType dtmType)
        {
            switch (dtmType)
            {
                case DtmType.Device:
                    return FieldBusNodeType.Device;
                case DtmType.Module:
                    return FieldBusNodeType.Module;
                case DtmType.Submodule:
                    return FieldBusNodeType.Submodule;
                default:
                    return FieldBusNodeType.None;
            }
        }

        /// <summary>
        /// Walks from the node up through its parents and returns the first non-empty bus category,
        /// or Guid.Empty when none on the path has one.
        /// </summary>
        public static Guid GetBusCategoryGuid(this Atoms.Device.IFieldBusNode fieldBusNode)
        {
            for (IFieldBusNode current = fieldBusNode; current != null; current = current.ParentNode)
            {
                if (current.FieldBusDescription != null && current.FieldBusDescription.BusCategoryValue != Guid.Empty)
                    return current.FieldBusDescription.BusCategoryValue;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Returns the first module whose name contains the fragment, compared case-sensitively, or
        /// null when none matches; GetExtensionBus and GetSystemBus work the same way with their
        /// own fragments.
        /// </summary>
        public static IFieldBusNode GetControllerBus(this IEnumerable<IFieldBusNode> fieldBusNodes)
        {
            return fieldBusNodes.FirstOrDefault(b => b.FieldBusDescription.NodeType == FieldBusNodeType.Module && b.Name.Contains("LANDALIA Controller Bus (KCB)"));
        }

        /// <summary>
        /// Null when the description's parent is not a controller component; otherwise the Currents
        /// property, with an empty array passed as the default.
        /// </summary>
        public static int[] GetCurrents(this IFieldBusNode fieldBus)
        {
            var controller = fieldBus.FieldBusDescription.Parent as IControllerComponent;
            if (controller == null)
            {
                return null;
            }

            return controller.PropertiesRoot.GetValue("Currents", new int[] { });
        }

        /// <summary>
        /// Counts each kinematic node with a master drive, plus all slaves below it. Two masters,
        /// one with two slaves of which one has its own slave, give 2 + 3 = 5.
        /// </summary>
        public static int GetDrivesCount(this Atoms.KinematicMachine.IKinematicMachine machine)
        {
            int result = 0;
            foreach (IKinematicNode node in from node in machine.KinematicNodes where node.MasterDrive != null select node)
            {
                result++ ;
                result += GetSlaveDrivesCount(node.MasterDrive);
            }
            return result;
        }

        public static IFieldBusNode GetExtensionBus(this IEnumerable<IFieldBusNode> fieldBusNodes)
        {
            return fieldBusNodes.FirstOrDefault(b => b.FieldBusDescription.NodeType == FieldBusNodeType.Module && b.Name.Contains("LANDALIA Extension Bus (SYS-X44)"));
        }

        /// <summary>
        /// Reads the first three kinematic nodes, and GetRequiredWristAxesCurrents reads the rest,
        /// so together they cover each node once. A drive without the property adds the default 40.
        /// </summary>
        public static IList<int> GetRequiredMainAxesCurrents(this IKinematicMachine machine)
        {
            var currents = new List<int>();
            foreach (var node in machine.KinematicNodes.Take(3))
            {
                foreach (var drive in node.GetDrives())
                {
                    currents.Add(drive.PropertiesRoot.GetValue<int>("Mada\\CurrentToUse", 40));
                }
            }
            return currents;
        }

        public static IList<int> GetRequiredWristAxesCurrents(this IKinematicMachine machine)
        {
            var currents = new List<int>();
            foreach (var node in machine.KinematicNodes.Skip(3))
            {
                foreach (var drive in node.GetDrives())
                {
                    currents.Add(drive.PropertiesRoot.GetValue<int>("Mada\\CurrentToUse", 40));
                }
            }
            return currents;
        }

        /// <summary>
        /// Counts every slave drive at any depth below the given drive, but not the drive itself.
        /// </summary>
        public static int GetSlaveDrivesCount(this IDrive drive)
        {
            int result = 0;
            foreach (IDrive slaveDrive in drive.SlaveDrives)
            {
                result ++;
                result += GetSlaveDrivesCount(slaveDrive);
            }
            return result;
        }

        public static IFieldBusNode GetSystemBus(this IEnumerable<IFieldBusNode> fieldBusNodes)
        {
            return fieldBusNodes.FirstOrDefault(b => b.FieldBusDescription.NodeType == FieldBusNodeType.Module && b.Name.Contains("LANDALIA System Bus (SYS-X48)"));
        }

        /// <summary>
        /// Returns true as soon as the nodes seen include a servo, a supply and a peripheral type.
        /// The supply test must come before the peripheral test because they share a prefix, so a
        /// type matching both prefix and suffix counts only as supply. These comparisons are
        /// case-sensitive, unlike IsSupply, and a missing type becomes an empty string that matches
        /// none.
        /// </summary>
        public static bool IsDriveBoxAttached(this IEtherCatTopology topology)
        {
            bool servo = false;
            bool supply = false;
            bool peripherals = false;
            foreach (IEtherCatTopologyNode topologyNode in topology.AllNodes)
            {
                var controller = topologyNode.Device.FieldBusDescription.Parent as IControllerComponent;
                if (controller != null)
                {
                    var type = controller.ComponentType ?? string.Empty;
                    if (type == "CIBsr")
                    {
                        servo = true;
                    }
                    else if (type.StartsWith("KPP") && type.EndsWith("sr"))
                    {
                        supply = true;
                    }
                    else if (type.StartsWith("KPP"))
                    {
                        peripherals = true;
                    }

                    if (servo && supply && peripherals)
                    {
                        return true;
                    }
                }
                
            }
            return false;
        }

        public static bool IsEmd(this IFieldBusNode fieldBus)
        {
            var controller = fieldBus.FieldBusDescription.Parent as IControllerComponent;
            if (controller == null)
            {
                return false;
            }

            return controller.ComponentType != null && controller.ComponentType.Equals("EMD", StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsRdc(this IFieldBusNode fieldBus)
        {
            var controller = fieldBus.FieldBusDescription.Parent as IControllerComponent;
            if (controller == null)
            {
                return false;
            }

            return controller.ComponentType != null && AtomsServices.ControllerComponentTypes.IsRdcOrMicroRdc(controller);
        }

        public static bool IsServo(this IFieldBusNode fieldBus)
        {
            var controller = fieldBus.FieldBusDescription.Parent as IControllerComponent;
            if (controller == null)
            {
                return false;
            }

            return controller.ComponentType != null && controller.ComponentType.StartsWith("KSP", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// A case-insensitive prefix test; every type accepted by IsSupplyKpp3 is accepted here
        /// too.
        /// </summary>
        public static bool IsSupply(this IFieldBusNode fieldBus)
        {
            var controller = fieldBus.FieldBusDescription.Parent as IControllerComponent;
            if (controller == null)
            {
                return false;
            }

            return controller.ComponentType != null && controller.ComponentType.StartsWith("KPP", StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsSupplyKpp3(this IFieldBusNode fieldBus)
        {
            var controller = fieldBus.FieldBusDescription.Parent as IControllerComponent;
            if (controller == null)
            {
                return false;
            }

            return controller.ComponentType != null && controller.ComponentType.StartsWith("KPP3", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Creates a missing property and returns true. An existing one is overwritten, and true is
        /// returned only when object.Equals finds the values differ, so writing a boxed 5 over 5
        /// returns false.
        /// </summary>
        public static bool RefreshPropertyValue(this IPropertiesNode propertiesNode, string path, object value)
        {
            if (propertiesNode.ContainsProperty(path))
            {
                var property = propertiesNode.GetProperty(path);
                if (!object.Equals(value, property.Value))
                {
                    property.Value = value;
                    return true;
                }
            }
            else
            {
                propertiesNode.CreateProperty(path, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing when the path is absent.
        /// </summary>
        public static void RemovePropertyValue(this IPropertiesNode propertiesNode, string path)
        {
            if (propertiesNode.ContainsProperty(path))
            {
                var property = propertiesNode.GetProperty(path);
                property.Remove();
            }
        }

        /// <summary>
        /// Sorts ascending by each device's highest current; a device with an empty Currents list
        /// makes Max throw.
        /// </summary>
        public static IList<IEtherCatTopologyNode> SortByCurrent(this IEnumerable<IEtherCatTopologyNode> servos)
        {
            return servos.OrderBy((IEtherCatTopologyNode n)=>n.Device.GetCurrents().Max()).ToList();
        }

        /// <summary>
        /// True when any active kinematic machine has more than 8 drives, counting masters and
        /// their slaves.
        /// </summary>
        public static bool UsesLargeMachine(this IDeviceController controller)
        {
            return controller.ActiveDevices.OfType<IKinematicMachine>().Any(m => m.GetDrivesCount() > 8);
        }
    }
}
