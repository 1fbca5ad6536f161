/*
 * Builds or wraps an application relation block. From offset 6 the building constructor writes the
 * AR type, a freshly generated AR UUID, the session key, the initiator MAC, an initiator UUID made
 * from the device and vendor IDs, the attributes, the timeout factor, the UDP port and then the
 * station name. The getters read those same offsets. The byte-array constructor leaves the layout
 * to the received data.
 */
using System;
using System.Net.NetworkInformation;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class ApplicationRelationBlock : PnioBlock
    {
        public PnioArType ArType => (PnioArType) Bytes.ReadUshort(6);

        public Guid ArUuid => Bytes.ReadUuid(8);

        public uint Attributes => Bytes.ReadUint(48);

        public ushort InitiatorActivityTimeoutFactor => Bytes.ReadUshort(52);

        public PhysicalAddress InitiatorMac => Bytes.ReadMacAddress(26);

        public Guid InitiatorUuid => Bytes.ReadUuid(32);

        public string NameOfStation => Bytes.ReadString(56, true);

        public ushort SessionKey => Bytes.ReadUshort(24);

        public ushort UdpPort => Bytes.ReadUshort(54);

        internal ApplicationRelationBlock(PnioArType arType, PhysicalAddress initiatorMac, ushort deviceId, ushort vendorId,
            string stationName) : base(PnioBlockType.ApplicationRelation, 54 + stationName.Length)
        {
            var index = 6;
            Bytes.WriteUshort(ref index, (ushort) arType);
            // A new random UUID is made on each construction, so two blocks built from identical
            // arguments still differ in ArUuid.
            Bytes.WriteUuid(ref index, Guid.NewGuid());
            Bytes.WriteUshort(ref index, 1);
            Bytes.WriteMacAddress(ref index, initiatorMac, false);
            Bytes.WriteUuid(ref index, CreatePnioGuid(1, deviceId, vendorId));
            Bytes.WriteUint(ref index, 273);
            Bytes.WriteUshort(ref index, 600);
            Bytes.WriteUshort(ref index, 0x8892);
            Bytes.WriteString(ref index, stationName, true);
        }

        internal ApplicationRelationBlock(byte[] data) : base(data)
        {
        }

        /// <summary>
        /// Packs the three arguments high byte first into the last six GUID bytes; e.g. instance 1,
        /// device 0x0203 and vendor 0x002A give trailing bytes 00 01 02 03 00 2A.
        /// </summary>
        private static Guid CreatePnioGuid(ushort instanceNumber, ushort device, ushort vendor)
        {
            return new Guid(0xA0DEu, 0x976C, 0xD111, 0x82, 0x71, (byte)(instanceNumber >> 8), (byte)instanceNumber, (byte)(device >> 8), (byte)device, (byte)(vendor >> 8), (byte)vendor);
        }
    }
}
