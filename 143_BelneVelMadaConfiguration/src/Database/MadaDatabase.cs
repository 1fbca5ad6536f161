/*
 * Loads the MADA database XML once in the constructor and answers lookups about channel types,
 * drivers, field bus devices, drive controllers, supplies, energy data and preferred drive
 * connections. Every list passes the same filter: entries without a ControllerType attribute are
 * always kept, while typed entries are kept only when no controller data is given or the type
 * matches. Most lists are turned into model objects at once. Supplies and preferred connections
 * stay as raw XML and are read only when a query arrives. Lookups return the first match in file
 * order, or null or an empty result when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Database
{
    /// <summary>
    /// The MADA database read from MadaDatabase.xml: channel types, drivers, field bus devices, drive controllers,
    /// supplies with their ballast resistor packs, energy data, and the preferred servo and resolver connections of
    /// machines' drives. With controller data, entries marked with a ControllerType attribute are kept only for that
    /// controller type.
    /// </summary>
    public class MadaDatabase : IMadaDataBase
    {
        private readonly List<IChannelType> channelTypes;
        private readonly List<DriverDescription> drivers;
        private readonly List<IFieldBusDeviceInfo> deviceInfos;
        private readonly List<IDriveControllerInfo> driveControllers;
        private readonly List<XElement> supplies;
        private readonly List<EnergyData> energyData;
        private readonly List<XElement> preferredConnections;

        /// <summary>
        /// Without controller data no entry is dropped, whatever its ControllerType.
        /// </summary>
        public MadaDatabase(Stream stream) : this(stream, null)
        {
        }

        public MadaDatabase(Stream stream, ControllerData controllerData)
        {
            XElement root = XDocument.Load(stream).Root;
            // With controller type "A", an entry marked ControllerType="B" is dropped, while
            // entries marked "A" or carrying no attribute are kept.
            Func<string, string, IEnumerable<XElement>> entries = (list, name) => root.Elements(list).Elements(name)
                .Where(e => controllerData == null || (string)e.Attribute("ControllerType") == null
                            || (string)e.Attribute("ControllerType") == controllerData.ControllerType);

            // Channel types must be filled before the device list, because device channels look
            // their type up through GetChannelType; an unknown type id yields a null channel type.
            this.channelTypes = entries("ChannelTypes", "ChannelType")
                .Select(e => (IChannelType)new ChannelType((string)e.Attribute("Id"), Interfaces(e))).ToList();
            // Enum.Parse ignores case here and throws when the Type attribute is missing or names
            // no DriverType.
            this.drivers = entries("Drivers", "Driver").Select(e => new DriverDescription((string)e.Attribute("Name"), (string)e.Attribute("Id"),
                (DriverType)Enum.Parse(typeof(DriverType), (string)e.Attribute("Type"), true),
                e.Elements("Channel").Select(c => (string)c.Attribute("Id")).ToList())).ToList();
            // Explicit conversions of a missing attribute to uint or int throw, so every device
            // needs ProductCode and VendorId, and every variable needs BitOffset and Length.
            this.deviceInfos = entries("Devices", "Device").Select(e => (IFieldBusDeviceInfo)new FieldBusDeviceInfo(
                (uint)e.Attribute("ProductCode"), (uint)e.Attribute("VendorId"),
                e.Elements("Channel").Select(c => (IChannel)new Channel(this.GetChannelType((string)c.Attribute("Type")), IoType(c),
                    c.Elements("Variable").Select(v => (IChannelVariable)new ChannelVariable((string)v.Attribute("Name"),
                        (int)v.Attribute("BitOffset"), (string)v.Attribute("Description"), (int)v.Attribute("Length"))).ToList())).ToList())).ToList();
            this.driveControllers = entries("DriveControllers", "DriveController").Select(e => (IDriveControllerInfo)new DriveControllerInfo(
                (string)e.Attribute("Name"), (int)e.Attribute("Id"),
                e.Elements("Channel").Select(c => new DriveChannel((string)c.Attribute("Id"), IoType(c), Interfaces(c))).ToList(),
                e.Elements("Parameter").Select(Parameter).ToList())).ToList();
            // Supplies are kept as XML; GetBallastResistorPack searches them per query.
            this.supplies = entries("Supplies", "Supply").ToList();
            this.energyData = entries("EnergyData", "Energy").Select(e => new EnergyData((int)e.Attribute("Voltage"), (int)e.Attribute("BallastResistor"),
                (double)e.Attribute("B1"), (double)e.Attribute("B2"), (double)e.Attribute("B3"), (double)e.Attribute("B4"),
                (double)e.Attribute("B5"))).ToList();
            this.preferredConnections = entries("PreferredConnections", "Machine").ToList();
        }

        public IEnumerable<IChannelType> ChannelTypes => this.channelTypes;

        public IEnumerable<DriverDescription> Drivers => this.drivers;

        public IEnumerable<IFieldBusDeviceInfo> DeviceInfos => this.deviceInfos;

        public SupplyCurrent GetSupplyCurrent(string type, int ballastResistorPackPower, int voltage, string clockingVoltage)
        {
            XElement pack = this.GetBallastResistorPack(type, ballastResistorPackPower, voltage, clockingVoltage);
            // Returns null when no ballast resistor pack matches; all three current attributes
            // must be present on the pack.
            return pack == null ? null : new SupplyCurrent((double)pack.Attribute("MaxCurrent60s"), (double)pack.Attribute("MaxCurrent30s"),
                (double)pack.Attribute("MaxCurrent1s"));
        }

        public EnergyData GetEnergyData(int supplyVoltage, int ballastResistorPackPower)
        {
            // Takes the first entry whose voltage and ballast resistor power both match.
            return this.energyData.FirstOrDefault(e => e.Voltage == supplyVoltage && e.BalastResistor == ballastResistorPackPower);
        }

        public IEnumerable<SupplyServoParameter> GetSupplyServoParameters(string type, int ballastResistorPackPower, int supplyVoltage, string clockingVoltage)
        {
            XElement pack = this.GetBallastResistorPack(type, ballastResistorPackPower, supplyVoltage, clockingVoltage);
            // With no matching pack this yields an empty sequence instead of null; a parameter
            // without Relative counts as not relative.
            return pack == null
                ? Enumerable.Empty<SupplyServoParameter>()
                : pack.Elements("Parameter").Select(p => new SupplyServoParameter((string)p.Attribute("Index"), (int)p.Attribute("SubIndex"),
                    (string)p.Attribute("Value"), (string)p.Attribute("Type"), (bool?)p.Attribute("Relative") ?? false)).ToList();
        }

        public IChannelType GetChannelType(string channelId)
        {
            return this.channelTypes.FirstOrDefault(c => c.Id == channelId);
        }

        public IDriveControllerInfo GetDriveControllerInfo(string controllerName)
        {
            return this.driveControllers.FirstOrDefault(c => c.Name == controllerName);
        }

        public IEnumerable<DriverDescription> GetDriversForChannel(DriverType waggonDriverType, IChannelType channelType)
        {
            // Both the driver type and the channel id must match, and every matching driver is
            // returned.
            return this.drivers.Where(d => d.Type == waggonDriverType && d.ChannelIds.Contains(channelType.Id));
        }

        public DriverDescription GetDriver(IChannelType channelType)
        {
            // Ignores the driver type and returns the first driver that lists the channel.
            return this.drivers.FirstOrDefault(d => d.ChannelIds.Contains(channelType.Id));
        }

        public IFieldBusDeviceInfo GetFieldBusDeviceInfo(IFieldBusDescription fieldBusDescription)
        {
            return this.deviceInfos.FirstOrDefault(d => d.VendorId == fieldBusDescription.VendorId && d.ProductCode == fieldBusDescription.ProductCode);
        }

        /// <summary>
        /// Reads the preferred connections of the machine's entry (matched by product name and, where the entry names one, the
        /// controller generation). Each Drive element names the axis (1-based position of the node in the machine) whose
        /// master drive it holds; a machine without an entry gets an empty dictionary and is left to the default connection rules.
        /// </summary>
        public IDictionary<IDrive, IDrivePreferredConnections> GetPreferredDriveConnections(IKinematicMachine machine, ControllerGenerationType controllerGenerationType)
        {
            var result = new Dictionary<IDrive, IDrivePreferredConnections>();
            // An entry without ControllerGeneration matches any generation; a given one is parsed
            // ignoring case and throws if it names no generation. The first fitting entry in file
            // order wins.
            XElement entry = this.preferredConnections.FirstOrDefault(m => (string)m.Attribute("ProductName") == machine.ProductName
                && ((string)m.Attribute("ControllerGeneration") == null
                    || (ControllerGenerationType)Enum.Parse(typeof(ControllerGenerationType), (string)m.Attribute("ControllerGeneration"), true) == controllerGenerationType));
            if (entry == null)
            {
                return result;
            }

            List<IKinematicNode> nodes = machine.KinematicNodes.ToList();
            foreach (XElement driveElement in entry.Elements("Drive"))
            {
                int axis = (int)driveElement.Attribute("Axis");
                // Axis="3" selects nodes[2]; a number outside 1..node count, or a node without a
                // master drive, gives no drive and the element is skipped.
                IDrive drive = axis >= 1 && axis <= nodes.Count ? nodes[axis - 1].MasterDrive : null;
                if (drive != null)
                {
                    // A second Drive element for the same drive replaces the first.
                    result[drive] = new DrivePreferredConnections(drive, PreferredConnection(driveElement.Element("Servo")),
                        PreferredConnection(driveElement.Element("PositionResolver")));
                }
            }

            return result;
        }

        private XElement GetBallastResistorPack(string type, int power, int voltage, string clockingVoltage)
        {
            // A missing ClockingVoltage attribute and a null argument both count as empty and so
            // match each other. For type T, voltage 400 and power 500, the first pack with Power
            // 500 inside any supply with that type and voltage is returned.
            return this.supplies
                .Where(s => (string)s.Attribute("Type") == type && (int)s.Attribute("Voltage") == voltage
                            && ((string)s.Attribute("ClockingVoltage") ?? string.Empty) == (clockingVoltage ?? string.Empty))
                .Elements("BallastResistorPack").FirstOrDefault(p => (int)p.Attribute("Power") == power);
        }

        private static IList<InterfaceDescription> Interfaces(XElement element)
        {
            // Missing WaggonDriver or OverwritesExisting attributes read as false.
            return element.Elements("Interface").Select(i => new InterfaceDescription((string)i.Attribute("Id"),
                (bool?)i.Attribute("WaggonDriver") ?? false, (string)i.Attribute("Master"), (bool?)i.Attribute("OverwritesExisting") ?? false)).ToList();
        }

        private static IPreferredConnection PreferredConnection(XElement element)
        {
            // A missing Servo or PositionResolver element gives null, so a drive may prefer only
            // one of the two.
            return element == null
                ? null
                : new PreferredConnection((string)element.Attribute("Component"), (int)element.Attribute("Index"), (int)element.Attribute("Channel"));
        }

        private static ChannelIoType IoType(XElement element)
        {
            string text = (string)element.Attribute("Io");
            // A missing Io attribute means ChannelIoType.None; other values are parsed ignoring
            // case.
            return text == null ? ChannelIoType.None : (ChannelIoType)Enum.Parse(typeof(ChannelIoType), text, true);
        }

        private static DriveControllerParameter Parameter(XElement p)
        {
            string name = (string)p.Attribute("Name");
            // The index is parsed with the invariant culture, so it does not depend on the
            // machine's regional settings.
            uint index = uint.Parse((string)p.Attribute("Index"), CultureInfo.InvariantCulture);
            var sets = p.Elements("Set").Select(s => new ParameterSet((string)s.Attribute("Name"), (string)s.Attribute("Default"))).ToList();
            // With Set children each set carries its own default; without them the single Default
            // attribute of the parameter is used.
            return sets.Count > 0
                ? new DriveControllerParameter(name, index, (string)p.Attribute("Min"), (string)p.Attribute("Max"), (string)p.Attribute("EvalBoundary"),
                    (string)p.Attribute("Access"), sets)
                : new DriveControllerParameter(name, index, (string)p.Attribute("Min"), (string)p.Attribute("Max"), (string)p.Attribute("EvalBoundary"),
                    (string)p.Attribute("Access"), (string)p.Attribute("Default"));
        }
    }
}
