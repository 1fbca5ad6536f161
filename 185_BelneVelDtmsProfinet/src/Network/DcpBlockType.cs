/*
 * Builds and parses the type-length-value blocks carried inside DCP frames. Each block's Data
 * holds the whole wire image: a 2-byte type, a 2-byte payload length, then the payload, so Length
 * is always the payload size plus 4. Parsed blocks copy their bytes out of a received buffer. The
 * factory methods build outgoing blocks for DcpFrame's request builders.
 */
using System;
using System.Net;
using System.Text;
using BelneVel.Dtms.Base.Ethernet;

namespace BelneVel.Dtms.Profinet.Network
{
    public class DcpBlock
    {
        public enum DcpBlockType : ushort
        {
            MacAddress = 0x0101,

            IpParameter = 0x0102,

            TypeOfStation = 0x0201,

            NameOfStation = 0x0202,

            DeviceId = 0x0203,

            DeviceRole = 0x0204,

            DeviceOptions = 0x0205,

            DhcpIdentifier = 0x033D,

            DhcpClientId = 0x0361,

            ControlEndTransaction = 0x0502,

            ControlSignal = 0x503,

            ControlResponse = 0x504,

            ControlFactoryReset = 0x505,

            ManufacturerSpecific01 = 0x8081,

            ManufacturerSpecific02 = 0x8082,

            All = 0xFFFF
        }

        /// <summary>
        /// Reads the payload length at addr+2 and adds the 4 header bytes, so a block with length
        /// field 8 copies 12 bytes. A header or payload that runs past the buffer throws
        /// ArgumentException, which the client's packet receive handler catches to drop the packet.
        /// </summary>
        internal DcpBlock(byte[] data, int addr)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (addr < 0 || data.Length - addr < 4)
            {
                throw new ArgumentException("The data does not contain a complete DCP block header.", "data");
            }
            int dataLength = EthernetHelper.ReadUshort(data, addr + 2) + 4;
            if (dataLength > data.Length - addr)
            {
                throw new ArgumentException("The DCP block length exceeds the available data.", "data");
            }
            Data = new byte[dataLength];
            Array.Copy(data, addr, Data, 0, dataLength);
        }

        /// <summary>
        /// A null payload becomes an empty one, giving a bare 4-byte header with length 0, which is
        /// what CreateIdent relies on.
        /// </summary>
        private DcpBlock(DcpBlockType type, byte[] data)
        {
            if (data == null)
            {
                data = new byte[0];
            }
            Data = new byte[4 + data.Length];
            EthernetHelper.Write(Data, 0, (ushort)type);
            EthernetHelper.Write(Data, 2, (ushort)data.Length);
            data.CopyTo(Data, 4);
        }

        /// <summary>
        /// Always produces 6 bytes: the header with length field 2, then the value.
        /// </summary>
        private DcpBlock(DcpBlockType type, ushort data)
        {
            Data = new byte[6];
            EthernetHelper.Write(Data, 0, (ushort)type);
            EthernetHelper.Write(Data, 2, 2);
            EthernetHelper.Write(Data, 4, data);
        }

        public readonly byte[] Data;

        public int Length
        {
            get { return Data.Length; }
        }

        public DcpBlockType Type
        {
            get { return (DcpBlockType) EthernetHelper.ReadUshort(Data, 0); }
        }

        public void CopyTo(byte[] data, int addr)
        {
            Data.CopyTo(data, addr);
        }
        
        internal static DcpBlock CreateDhcpClientId(byte[] data)
        {
            return new DcpBlock(DcpBlockType.DhcpClientId, data);
        }

        internal static DcpBlock CreateEndTransaction()
        {
            return new DcpBlock(DcpBlockType.ControlEndTransaction, 0);
        }

        internal static DcpBlock CreateIdent()
        {
            return new DcpBlock(DcpBlockType.All, null);
        }

        internal static DcpBlock CreateIp(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            // The payload is 14 bytes: two leading bytes with the second set to 1, then address,
            // mask and gateway at 4 bytes each from offset 2. GetOnlineDeviceInfo reads them back
            // at block offsets 6, 10 and 14.
            byte[] data = new byte[14];
            data[1] = 0x01;
            EthernetHelper.Write(data, 2, ip);
            EthernetHelper.Write(data, 6, subnetMask);
            EthernetHelper.Write(data, 10, gateway);
            return new DcpBlock(DcpBlockType.IpParameter, data);
        }

        internal static DcpBlock CreateName(string name)
        {
            // The name is ASCII-encoded behind two leading bytes whose second is set to 1. A
            // 3-character name gives a 5-byte payload and a 9-byte block.
            byte[] data = Encoding.ASCII.GetBytes(name);
            byte[] payload = new byte[data.Length + 2];
            data.CopyTo(payload, 2);
            payload[1] = 0x01;
            return new DcpBlock(DcpBlockType.NameOfStation, payload);
        }

        internal static DcpBlock CreateResetToFactoryDefaults()
        {
            return new DcpBlock(DcpBlockType.ControlFactoryReset, new byte[2]);
        }

        internal static DcpBlock CreateSignal()
        {
            return new DcpBlock(DcpBlockType.ControlSignal, SignalData);
        }

        private static readonly byte[] SignalData = { 0x00, 0x00, 0x01, 0x00 };
    }
}
