/*
 * Represents a DCP frame: a 10-byte header followed by DcpBlock entries, each padded to an even
 * length on the wire. The header holds the service id at offset 0, a byte combining the service
 * type with a failure flag at 1, a 4-byte Xid at 2, the response delay at 6 and the block-data
 * length at 8. The static Create methods build requests, each with a fresh Xid from a shared
 * counter. The byte-array constructor parses received frames, which are then read back through the
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using BelneVel.Dtms.Base.Ethernet;

namespace BelneVel.Dtms.Profinet.Network
{
    public class DcpFrame : IProfinetFrame
    {
        public enum ServiceId : byte
        {
            Get = 0x03,
            Set = 0x04,
            Identify = 0x05,
            Hello = 0x06
        }
        public enum ServiceType : byte
        {
            Request = 0x00,
            Response = 0x01,
        }

        private DcpFrame(ServiceId id, bool success, ServiceType type, ushort responseDelay)
        {
            Data = new byte[10];
            Data[0] = (byte) id;
            // Bit 0x04 marks failure and is added to the type value, so a successful request
            // stores 0x00 and a failed response 0x05.
            Data[1] = unchecked((byte) ((success ? 0x00 : 0x04) + (byte) type));
            // Each built frame takes the next value of the static counter as its Xid, and
            // DcpClient matches responses against it.
            EthernetHelper.Write(Data, 2, NextId++);
            EthernetHelper.Write(Data, 6, responseDelay);
        }

        /// <summary>
        /// Sets the defaults for outgoing requests: success, Request type and a response delay of
        /// 1.
        /// </summary>
        private DcpFrame(ServiceId id)
            : this(id, true, ServiceType.Request, 1)
        {
        }

        private DcpFrame(ServiceId id, DcpBlock block)
            : this(id)
        {
            Blocks = InitBlocks(new[] {block});
        }

        private DcpFrame(ServiceId id, DcpBlock block1, DcpBlock block2)
            : this(id)
        {
            Blocks = InitBlocks(new[] {block1, block2});
        }

        internal DcpFrame(byte[] data, int addr)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (addr < 0 || data.Length - addr < 10)
            {
                throw new ArgumentException("The data does not contain a complete DCP frame header.", "data");
            }
            Data = new byte[10];
            Array.Copy(data, addr, Data, 0, 10);
            addr += 10;
            // Parses no further than the header's even-rounded length or the end of the buffer,
            // whichever is smaller.
            int dataLength = Math.Min(Length - 10, data.Length - addr);
            List<DcpBlock> blocks = new List<DcpBlock>();
            int position = 0;
            while (position < dataLength)
            {
                var block = new DcpBlock(data, addr);
                blocks.Add(block);
                int blockLength = block.Length;
                // Each odd-length block is followed by one pad byte. Every block is at least 4
                // bytes, so the loop always advances, and a block overrunning the buffer throws
                // from DcpBlock.
                if ((blockLength & 0x01) == 0x01)
                {
                    blockLength++;
                }
                addr += blockLength;
                position += blockLength;
            }
            Blocks = new ReadOnlyCollection<DcpBlock>(blocks);
        }

        public ServiceId Id
        {
            get { return (ServiceId)Data[0]; }
        }

        public bool Success
        {
            // A clear 0x04 bit means success.
            get { return (Data[1] & 0x04) == 0; }
        }

        public ServiceType Type
        {
            get { return (ServiceType)Data[1]; }
        }

        public uint Xid
        {
            get { return EthernetHelper.ReadUint(Data, 2); }
        }

        public ushort ResponseDelay
        {
            get { return EthernetHelper.ReadUshort(Data, 6); }
        }

        public int Length
        {
            get
            {
                // Rounds an odd length up: a field value of 17 becomes 18, so Length is 28.
                ushort dataLength = EthernetHelper.ReadUshort(Data, 8);
                if ((dataLength & 0x01) == 0x01)
                {
                    dataLength++;
                }
                return (10 + dataLength);
            }
        }

        public ReadOnlyCollection<DcpBlock> Blocks { get; private set; }

        internal static DcpFrame CreateIdentRequest()
        {
            return new DcpFrame(ServiceId.Identify, DcpBlock.CreateIdent());
        }

        internal static DcpFrame CreateSetNameRequest(string name)
        {
            return new DcpFrame(ServiceId.Set, DcpBlock.CreateName(name), DcpBlock.CreateEndTransaction());
        }

        internal static DcpFrame CreateSetIpRequest(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            return new DcpFrame(ServiceId.Set, DcpBlock.CreateIp(ip, subnetMask, gateway));
        }

        internal static DcpFrame CreateResetToFactoryDefaultsRequest()
        {
            return new DcpFrame(ServiceId.Set, DcpBlock.CreateResetToFactoryDefaults(), DcpBlock.CreateEndTransaction());
        }

        internal static DcpFrame SetDhcpUsingMac()
        {
            return new DcpFrame(ServiceId.Set, DcpBlock.CreateDhcpClientId(DhcpUsingMac));
        }

        internal static DcpFrame SetDhcpUsingName()
        {
            return new DcpFrame(ServiceId.Set, DcpBlock.CreateDhcpClientId(DhcpUsingName));
        }

        internal static DcpFrame SetDhcpUsingId(string id)
        {
            byte[] idBuffer = Encoding.ASCII.GetBytes(id);
            // The buffer is the id length plus 6: two zero bytes, a fixed byte, the id length plus
            // one at offset 3 (truncated to a byte), a fixed byte at 4, the id from offset 5, then
            // one trailing zero. For the id "ab" this gives 8 bytes with 3 at offset 3.
            byte[] data = new byte[idBuffer.Length + 6];
            data[0] = 0x00;
            data[1] = 0x00;
            data[2] = 0x3D;
            data[3] = unchecked((byte) (idBuffer.Length + 1));
            data[4] = 0x01;
            idBuffer.CopyTo(data, 5);
            return new DcpFrame(ServiceId.Set, DcpBlock.CreateDhcpClientId(data));
        }

        private readonly byte[] Data;

        private ReadOnlyCollection<DcpBlock> InitBlocks(DcpBlock[] data)
        {
            // Sums block lengths padded to even and stores the total at offset 8. A 9-byte name
            // block plus a 6-byte end-transaction block gives 10 + 6 = 16.
            int length = 0;
            foreach (var block in data)
            {
                length += block.Length;
                if ((block.Length & 0x01) == 0x01)
                {
                    length++;
                }
            }
            EthernetHelper.Write(Data, 8, (ushort) length);
            return new ReadOnlyCollection<DcpBlock>(new List<DcpBlock>(data));
        }

        public void CopyTo(byte[] data, int addr)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            // Copies the header first, then each block, moving past any odd offset afterwards. The
            // pad byte is not written and keeps whatever the buffer held.
            Data.CopyTo(data, addr);
            addr += Data.Length;
            foreach (var block in Blocks)
            {
                block.CopyTo(data, addr);
                addr += block.Length;
                if ((addr & 0x01) == 0x01)
                {
                    addr++;
                }
            }
        }

        internal static DcpFrame CreateSignalRequest(PhysicalAddress physicalAddress)
        {
            return new DcpFrame(ServiceId.Set, DcpBlock.CreateSignal());
        }

        /// <summary>
        /// Shared by all frames and starting at 1, so the first frames get non-zero Xids;
        /// SendDcpRequest returns the Xid to signal that a frame was sent.
        /// </summary>
        private static uint NextId = 1;
        private static readonly byte[] DhcpUsingMac = { 0x00, 0x00, 0x3D, 0x01, 0x00, 0x00 };
        private static readonly byte[] DhcpUsingName = { 0x00, 0x00, 0x3D, 0x00, 0x00, 0x00 };
    }
}
