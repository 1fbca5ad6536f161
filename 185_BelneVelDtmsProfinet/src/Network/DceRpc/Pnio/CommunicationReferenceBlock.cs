/*
 * Builds or reads an IO communication reference block. The constructor writes fixed header fields
 * from offset 6, skips the multicast address, writes a single API entry and then two counted lists
 * of six-byte slot, subslot and frame-offset triples: data objects first, then consumer statuses.
 * Reading mirrors this: DataObjects starts at offset 50, and ConsumerStatuses finds the second
 * list by skipping past the first.
 */
using System.Net.NetworkInformation;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class CommunicationReferenceBlock : PnioBlock
    {
        public IOCRType CrType => (IOCRType) Bytes.ReadUshort(6);

        public ushort Reference => Bytes.ReadUshort(8);

        public ushort Port => Bytes.ReadUshort(10);

        public uint Properties => Bytes.ReadUint(12);

        public ushort DataLength => Bytes.ReadUshort(16);

        public ushort FrameId => Bytes.ReadUshort(18);

        public ushort SendClockFactor => Bytes.ReadUshort(20);

        public ushort ReductionRatio => Bytes.ReadUshort(22);

        public ushort Phase => Bytes.ReadUshort(24);

        public ushort Sequence => Bytes.ReadUshort(26);

        public uint FrameSendOffset => Bytes.ReadUint(28);

        public ushort WatchdogFactor => Bytes.ReadUshort(32);

        public ushort DataHoldFactor => Bytes.ReadUshort(34);

        public ushort TagHeader => Bytes.ReadUshort(36);

        public PhysicalAddress MulticastAddress => Bytes.ReadMacAddress(38);

        public ushort NumberOfApis => Bytes.ReadUshort(44);

        public uint Api => Bytes.ReadUint(46);

        public IoDataObject[] DataObjects => ReadDataObjects(50);

        public IoDataObject[] ConsumerStatuses
        {
            get
            {
                var index = 50;
                var numberOfDataDescriptions = Bytes.ReadUshort(ref index);
                // Example: a count of 3 at offset 50 moves the index to 52, and 52 + 3 * 6 = 70 is
                // where the consumer status count is read.
                return ReadDataObjects(index + (numberOfDataDescriptions * 6));
            }
        }

        /// <summary>
        /// The offset is a by-value copy that each ref read advances, so the caller's value is
        /// unchanged; triples are read in the slot, subslot, frame offset order that WriteIoData
        /// uses.
        /// </summary>
        private IoDataObject[] ReadDataObjects(int offset)
        {
            var numberOfDataObjects = Bytes.ReadUshort(ref offset);
            var dataObjects = new IoDataObject[numberOfDataObjects];
            for (var i = 0; i < numberOfDataObjects; i++)
            {
                dataObjects[i] = new IoDataObject(
                    Bytes.ReadUshort(ref offset),
                    Bytes.ReadUshort(ref offset),
                    Bytes.ReadUshort(ref offset)
                );
            }
            return dataObjects;
        }

        internal CommunicationReferenceBlock(IOCRType crType, ushort crReference, ushort frameId,
            ushort sendClockFactor, ushort reductionRatio, ushort phase, ushort sequence, ushort watchdogFactor,
            ushort dataHoldFactor, ushort tagHeader, IoDataObject[] apis, IoDataObject[] iocs) : base(
            PnioBlockType.IoCommunicationReference, ComputeFrameLength(apis, iocs))
        {
            var index = 6;
            Bytes.WriteUshort(ref index, (ushort) crType);
            Bytes.WriteUshort(ref index, crReference);
            // Port gets the constant 0x800 and properties get the constant 4, whatever the
            // arguments.
            Bytes.WriteUshort(ref index, 0x800);
            Bytes.WriteUint(ref index, 0x00000004);
            // DataLength is fixed at 0x0028 (40) and does not depend on how many data objects are
            // passed.
            Bytes.WriteUshort(ref index, 0x0028);
            Bytes.WriteUshort(ref index, frameId);
            Bytes.WriteUshort(ref index, sendClockFactor);
            Bytes.WriteUshort(ref index, reductionRatio);
            Bytes.WriteUshort(ref index, phase);
            Bytes.WriteUshort(ref index, sequence);
            // FrameSendOffset is written with all bits set.
            Bytes.WriteUint(ref index, 0xFFFFFFFF);
            Bytes.WriteUshort(ref index, watchdogFactor);
            Bytes.WriteUshort(ref index, dataHoldFactor);
            Bytes.WriteUshort(ref index, tagHeader);
            // Bytes 38 to 43, which MulticastAddress reads, are skipped rather than written.
            index += 6;
            // Exactly one API, numbered 0, follows; NumberOfApis and Api read these back.
            Bytes.WriteUshort(ref index, 0x0001);
            Bytes.WriteUint(ref index, 0x00000000);
            // The data-object list must come before the consumer-status list, because
            // ConsumerStatuses finds the second by counting past the first.
            WriteIoData(ref index, apis);
            WriteIoData(ref index, iocs);
        }

        private void WriteIoData(ref int pos, IoDataObject[] data)
        {
            Bytes.WriteUshort(ref pos, (ushort) data.Length);
            foreach (var dataObject in data)
            {
                Bytes.WriteUshort(ref pos, dataObject.Slot);
                Bytes.WriteUshort(ref pos, dataObject.Subslot);
                Bytes.WriteUshort(ref pos, dataObject.FrameOffset);
            }
        }

        /// <summary>
        /// Example: 2 data objects and 1 consumer status give 3 * 6 + 50 = 68.
        /// </summary>
        private static ushort ComputeFrameLength(IoDataObject[] apis, IoDataObject[] iocs)
        {
            return (ushort) ((apis.Length + iocs.Length) * 6 + 50);
        }
    }
}
