using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using BelneVel.Dtms.Base.Ethernet;
using BelneVel.Dtms.Base.Network;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Network;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using Xunit;

namespace Dtms.Tests
{
    public class ProfinetNetworkTests
    {
        /// <summary>
        /// A log data block of a read response with one entry: the entry's timestamp, PNIO status and detail are
        /// read from the entry's own 32 bytes.
        /// </summary>
        [Fact]
        public void ALogDataEntryReadsItsTimestampStatusAndDetail()
        {
            var block = new List<byte> { 0x00, 0x19, 0x00, 44, 1, 0 };
            block.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 0, 9 });
            block.AddRange(new byte[] { 0, 1 });
            block.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 0, 5 });
            block.AddRange(new byte[16]);
            block.AddRange(new byte[] { 0xDE, 0x80, 0xB6, 0x00 });
            block.AddRange(new byte[] { 0, 0, 0, 7 });
            var datagram = new PnioDatagram(new byte[100].Concat(block).ToArray());

            var log = Assert.IsType<LogDataBlock>(Assert.Single(datagram.Blocks));
            Assert.Equal(9ul, log.ActualLocalTimestamp);
            var entry = Assert.Single(log.LogEntries);
            Assert.Equal(5ul, entry.LocalTimestamp);
            Assert.Equal(0xDE, entry.ErrorCode);
            Assert.Equal(0x80, entry.ErrorDecode);
            Assert.Equal(0xB6, entry.ErrorCode1);
            Assert.Equal(0x00, entry.ErrorCode2);
            Assert.Equal(7u, entry.EntryDetail);
        }

        /// <summary>
        /// Naming a device while a DCP response to another request comes in first: the client waits for the
        /// device's answer to its own request and reports that answer.
        /// </summary>
        [Fact]
        public void NamingWaitsForTheAnswerToItsOwnRequest()
        {
            var adapter = new LateAnsweringAdapter();
            using (var client = new DcpClient(adapter))
            {
                Assert.Equal(DcpResponse.Success, client.Name(LateAnsweringAdapter.DeviceMac, new ProfinetNameOfStation("press-2")));
            }
        }

        /// <summary>
        /// A network adapter with one PROFINET device behind it that finds nothing on identify and answers a set
        /// request 300 ms late, after another device's response to an earlier request has come in.
        /// </summary>
        private sealed class LateAnsweringAdapter : INetworkAdapter
        {
            public static readonly PhysicalAddress DeviceMac = PhysicalAddress.Parse("02-00-00-00-00-43");

            public string Description => "test";
            public string SystemName => "test";
            public PhysicalAddress MacAddress { get; } = PhysicalAddress.Parse("02-00-00-00-00-01");
            public bool IsOpen { get; private set; }
            public bool Open() => this.IsOpen = true;
            public bool Close() => !(this.IsOpen = false);
            public event EventHandler<RawNetworkPacketReceivedEventArgs> PacketReceived;
            public bool MonitorOutgoingPackets { get; set; }
            public bool MonitorMulticasts { get; set; }
            public bool MonitorForeignPackets { get; set; }
            public IEnumerable<EtherType> EtherTypesToMonitor { get; set; }
            public INetworkAddress[] Addresses => new INetworkAddress[0];

            public bool Send(byte[] data)
            {
                int frameId = (data[14] << 8) | data[15];
                var xid = new[] { data[18], data[19], data[20], data[21] };
                if (frameId == 0xFEFD && data[16] == 4)
                {
                    var blocks = new List<byte> { 5, 4, 0, 3, data[26], data[27], 0, 0 };
                    this.Answer(new[] { xid[0], xid[1], xid[2], (byte)(xid[3] ^ 0xFF) }, blocks);
                    Task.Delay(300).ContinueWith(t => this.Answer(xid, blocks));
                }
                return true;
            }

            private void Answer(byte[] xid, List<byte> blocks)
            {
                var frame = new List<byte>();
                frame.AddRange(this.MacAddress.GetAddressBytes());
                frame.AddRange(DeviceMac.GetAddressBytes());
                frame.AddRange(new byte[] { 0x88, 0x92, 0xFE, 0xFD, 4, 1 });
                frame.AddRange(xid);
                frame.AddRange(new byte[] { 0, 0, 0, (byte)blocks.Count });
                frame.AddRange(blocks);
                // The adapter's received-packet arguments are made by the adapter only (internal constructor).
                var args = (RawNetworkPacketReceivedEventArgs)Activator.CreateInstance(typeof(RawNetworkPacketReceivedEventArgs), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { frame.ToArray() }, null);
                this.PacketReceived?.Invoke(this, args);
            }
        }
    }
}
