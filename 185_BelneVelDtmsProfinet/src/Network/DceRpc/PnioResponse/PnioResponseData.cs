/*
 * Gathers what a PROFINET device reports in PNIO responses into one object. Identification and
 * maintenance records go to an inner reader. AR data supplies the AR UUID and the master name.
 * Real identification data fills a module ID array indexed by slot. Diagnosis and
 * module-difference blocks become alarms through one shared PnioAlarmResponse. Multiple blocks are
 * dispatched per subslot to interface and port readers, which set the station's addresses and name
 * and create or update Port objects with their peer connections. Diagnosis alarms receive whatever
 * NameOfStation holds when they are read, and only interface data sets it.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;

    using Base.UserInterface.TopologyEditor.Common.Interfaces;

    using Infrastructure;

    using Interfaces;

    using Pnio;

    using Xml.Gsdml.Interfaces;

    /// <summary>
    /// Topology view of one peer seen on a port. The chassis ID is decoded from Punycode into a
    /// station name, and the other values are copied from the peer.
    /// </summary>
    public class Connection : ITopologyConnection
    {
        public Connection(PortPeer peer)
        {
            TopologyNameOfStation = ProfinetNameOfStation.FromPunycode(peer.ChassisID);
            PortID = peer.PortID;
            LineDelay = peer.LineDelay;
            MacAddress = peer.Mac;
        }

        public uint LineDelay { get; private set; }

        public PhysicalAddress MacAddress { get; private set; }

        public ITopologyNameOfStation TopologyNameOfStation { get; private set; }

        public string PortID { get; private set; }
    }

    public class Port : ITopologyPort
    {
        /// <summary>
        /// A new port starts with no connections and a DampingReserve of "n/a", which fiber-optic
        /// data replaces later.
        /// </summary>
        public Port(ushort subslotNumber)
        {
            SubslotNumber = subslotNumber;
            DampingReserve = "n/a";
            Connections = new ITopologyConnection[0];
        }

        public ITopologyConnection[] Connections { get; set; }

        public string DampingReserve { get; set; }

        public string MauType { get; set; }

        public string PortID { get; set; }

        public PnioPortState State { get; set; }

        public ushort SubslotNumber { get; private set; }
    }

    /// <summary>
    ///     <see cref="PnioResponseData" /> reads and stores information about the PROFINET device from PNIO response.
    /// </summary>
    public class PnioResponseData : IPnioResponseData, IIdentificationAndMaintenanceReader
    {
        private readonly PnioAlarmResponse pnioAlarmResponse;

        public string DeviceType { get; }

        public IIdentificationAndMaintenanceData IdentificationAndMaintenanceData { get; }

        public Guid ArUuid { get; private set; }

        /// <summary>
        /// Slot 0 holds the device access point module, so its module ID serves as the device ID.
        /// The array stays null until ReadData(RealIdentificationData) has run.
        /// </summary>
        public uint DeviceId => ModulesIDsInSlots[0];

        public ICollection<ITopologyAlarm> Alarms { get; set; }


        public IPAddress Gateway { get; private set; }

        public IPAddress Ip { get; set; }

        public PhysicalAddress MacAddress { get; private set; }

        public uint[] ModulesIDsInSlots { get; private set; }

        public string NameOfMaster { get; private set; }

        public ITopologyNameOfStation NameOfStation { get; private set; }

        public ICollection<ITopologyPort> Ports { get; set; }

        public IPAddress Subnet { get; private set; }

        /// <summary>
        /// The parameterless form uses an empty device type.
        /// </summary>
        public PnioResponseData() : this(string.Empty)
        {
        }

        public PnioResponseData(string deviceType)
        {
            this.DeviceType = deviceType;
            this.Ports = new Collection<ITopologyPort>();
            this.Alarms = new Collection<ITopologyAlarm>();
            this.IdentificationAndMaintenanceData = new IdentificationAndMaintenanceData();
            this.pnioAlarmResponse = new PnioAlarmResponse();
        }

        /// <summary>
        /// Each I&amp;M record is handed to the inner IdentificationAndMaintenanceData through its
        /// explicit IIdentificationAndMaintenanceReader interface.
        /// </summary>
        public void ReadData(IdentificationAndMaintenance0 im0) => ((IIdentificationAndMaintenanceReader)this.IdentificationAndMaintenanceData).ReadData(im0);

        public void ReadData(IdentificationAndMaintenance1 im1) => ((IIdentificationAndMaintenanceReader)this.IdentificationAndMaintenanceData).ReadData(im1);

        public void ReadData(IdentificationAndMaintenance2 im2) => ((IIdentificationAndMaintenanceReader)this.IdentificationAndMaintenanceData).ReadData(im2);

        public void ReadData(IdentificationAndMaintenance3 im3) => ((IIdentificationAndMaintenanceReader)this.IdentificationAndMaintenanceData).ReadData(im3);

        public void ReadData(IdentificationAndMaintenance4 im4) => ((IIdentificationAndMaintenanceReader)this.IdentificationAndMaintenanceData).ReadData(im4);

        public void ReadData(IdentificationAndMaintenance5 im5) => ((IIdentificationAndMaintenanceReader)this.IdentificationAndMaintenanceData).ReadData(im5);

        public void ReadData(ModuleDiffBlock data)
        {
            if (data == null)
            {
                return;
            }

            // This method only appends, so repeated reads add to the existing entries in Alarms.
            var pnioResponseAlarms = this.pnioAlarmResponse.ReadAlarm(data);
            if (pnioResponseAlarms != null && pnioResponseAlarms.Any())
            {
                foreach(var pnioResponseAlarm in pnioResponseAlarms)
                {
                    this.Alarms.Add(pnioResponseAlarm);
                }
            }
        }

        public void ReadData(ARData data)
        {
            // Only the first application relation is used. A null block or an empty relation array
            // leaves ArUuid and NameOfMaster unchanged.
            var applicationRelations = data?.ApplicationRelations;
            if (applicationRelations == null || applicationRelations.Length < 1)
            {
                return;
            }

            var applicationRelation = applicationRelations[0];
            this.ArUuid = applicationRelation.ArUuid;
            this.NameOfMaster = applicationRelation.CMInitiatorStationName;
        }

        public void ReadData(DiagnosisData data, IGsdmlProxy gsdmlProxy)
        {
            foreach (var pnioResponseAlarm in this.pnioAlarmResponse.ReadAlarm(data, this.NameOfStation, gsdmlProxy))
            {
                this.Alarms.Add(pnioResponseAlarm);
            }
        }

        public void ReadData(RealIdentificationData data)
        {
            if (data == null)
            {
                return;
            }

            // The array is sized by the highest slot number, not the number of slots, so a slot
            // number can be used directly as an index. For example, slots 0, 1 and 4 give a length
            // of 5, with entries 2 and 3 left at 0.
            var maxSlot = 0;
            foreach (SlotIdentificationData slot in data.Slots)
            {
                maxSlot = Math.Max(maxSlot, slot.SlotNumber);
            }

            this.ModulesIDsInSlots = new uint[maxSlot + 1];
            foreach(var slot in data.Slots)
            {
                this.ModulesIDsInSlots[slot.SlotNumber] = slot.ModuleID;
            }
        }

        public void ReadData(IEnumerable<MultipleBlock> multipleBlocks)
        {
            if (multipleBlocks == null)
            {
                return;
            }

            foreach (MultipleBlock multipleBlock in multipleBlocks)
            {
                foreach (PnioBlock item in multipleBlock.Content)
                {
                    // Every block is passed the subslot number of its enclosing multiple block.
                    // Only fiber-optic data uses it, because port data carries its own subslot.
                    this.ReadData(multipleBlock.SubslotNumber, item);
                }
            }
        }

        /// <summary>
        /// Returns the port for a subslot, or creates and registers one. This way, port data and
        /// fiber-optic data for the same subslot update one Port in either order.
        /// </summary>
        private Port GetPortBySubslotNumber(ushort subslotNumber)
        {
            foreach (Port existingPort in this.Ports)
            {
                if (existingPort.SubslotNumber == subslotNumber)
                {
                    return existingPort;
                }
            }

            var newPort = new Port(subslotNumber);
            this.Ports.Add(newPort);
            return newPort;
        }

        /// <summary>
        /// Tries each block type in turn. The as casts give null to every reader except the one
        /// that matches, and each reader does nothing for null.
        /// </summary>
        private void ReadData(ushort subslotNumber, object data)
        {
            this.ReadData(data as InterfaceMrpData);
            this.ReadData(data as PdInterfaceDataReal);
            this.ReadData(data as PortDataReal);
            this.ReadData(subslotNumber, data as PortFoData);
            this.ReadData(data as PdPortMrpData);
        }

        private void ReadData(InterfaceMrpData data)
        {
        }

        private void ReadData(PdInterfaceDataReal data)
        {
            if (data == null)
            {
                return;
            }

            // Interface data sets the station's own addresses. Its chassis ID is decoded from
            // Punycode in the same way as peer names.
            this.Gateway = data.Gateway;
            this.Ip = data.IP;
            this.MacAddress = data.MacAddress;
            this.NameOfStation = ProfinetNameOfStation.FromPunycode(data.ChassisID);
            this.Subnet = data.Subnet;
        }

        private void ReadData(PortDataReal data)
        {
            if (data == null)
            {
                return;
            }

            Port port = this.GetPortBySubslotNumber(data.SubslotNumber);
            port.State = data.State;
            port.PortID = data.PortID;
            port.MauType = MauTypesCatalog.MauTypeToString(data.MauType);

            // Connections is rebuilt from the peer list on every read, so it reflects only the
            // latest port data for that port.
            int i = 0;
            port.Connections = new ITopologyConnection[data.Peers.Length];
            foreach(PortPeer peer in data.Peers)
            {
                port.Connections[i++] = new Connection(peer);
            }
        }

        private void ReadData(ushort subslotNumber, PortFoData data)
        {
            if (data?.FiberOpticDiagnosisInfo == null)
            {
                return;
            }

            Port port = this.GetPortBySubslotNumber(subslotNumber);
            // The power budget is treated as tenths of a decibel and formatted with the current
            // culture, so 35 becomes "3.5 dB".
            port.DampingReserve = (data.FiberOpticDiagnosisInfo.FiberOpticPowerBudget / 10.0).ToString() + " dB";
        }

        private void ReadData(PdPortMrpData data)
        {
        }
    }
}
