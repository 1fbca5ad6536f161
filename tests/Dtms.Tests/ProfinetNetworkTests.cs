using System;
using System.Collections.Generic;
using System.Linq;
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
    }
}
