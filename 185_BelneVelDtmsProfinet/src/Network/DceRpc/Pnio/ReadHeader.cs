/*
 * Builds the request header for a PNIO record read, and also wraps the same header when it arrives
 * as a parsed response. The private constructor writes a 60-byte body after the base header. It
 * takes a sequence number from a static counter, then writes the AR UUID, API, slot and subslot,
 * pads two bytes, and writes the object index, a record length of 0x1000 and the target UUID. The
 * properties read those fields back at fixed offsets.
 */
using System;
using BelneVel.Dtms.Common;
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class ReadHeader : PnioBlock
    {

        /// <summary>
        /// Equals the 60-byte body plus the four-byte type and length fields.
        /// </summary>
        internal const int HeaderSize = 64;

        /// <summary>
        /// Shared by every instance and incremented on each construction; as a ushort it wraps from
        /// 65535 to 0.
        /// </summary>
        private static ushort sequenceCounter = 0;

        #region ctr
        public ReadHeader(PnioObjectIndex index, UInt16 slotNumber, UInt16 subslotNumber, Guid targetuuid)
            : this(index, Guid.Empty, 0, slotNumber, subslotNumber, false, targetuuid)
        {
        }

        internal ReadHeader(byte[] data)
            : base(data)
        {
        }


        internal ReadHeader(Guid aruuid, PnioObjectIndex index, UInt16 slotNumber, ushort subslotNumber, Guid targetuuid)
            : this(index, aruuid, 0, slotNumber, subslotNumber, false, targetuuid)
        {
        }
        /// <summary>
        /// Each public path passes isResponse false and API 0, so built headers are always of type
        /// IODReadReqHeader.
        /// </summary>
        private ReadHeader(PnioObjectIndex index, Guid aruuid, uint api, UInt16 slotNumber, ushort subslotNumber, bool isResponse, Guid targetuuid)
            : base(isResponse ? PnioBlockType.IOReadResHeader : PnioBlockType.IODReadReqHeader, 60)
        {
            // Positions 0–5 hold the base header, so the body starts at 6. The sequence number
            // lands at 6–7, the AR UUID at 8–23, the API at 24–27, and the slot and subslot at
            // 28–31.
            int pos = 6;
            Extensions.WriteUshort(Bytes, ref pos, sequenceCounter++);
            Extensions.WriteUuid(Bytes, ref pos, aruuid);
            Extensions.WriteUint(Bytes, ref pos, api);
            Extensions.WriteUshort(Bytes, ref pos, slotNumber);
            Extensions.WriteUshort(Bytes, ref pos, subslotNumber);
            // Moves pos from 32 to 34, so the object index sits at 34–35.
            Padding(ref pos, true);
            Extensions.WriteUshort(Bytes, ref pos, (ushort)index);
            // Stored at 36–39, where RecordDataLength reads it; the target UUID follows at 40–55.
            Extensions.WriteUint(Bytes, ref pos, 0x00001000);
            Extensions.WriteUuid(Bytes, ref pos, targetuuid);
        }

        #endregion

        #region properties
        public UInt32 Api { get { return (Extensions.ReadUint(Bytes, 24)); } }
        public Guid ArUuid { get { return Extensions.ReadUuid(Bytes, 8); } }
        public UInt32 RecordDataLength { get { return (Extensions.ReadUint(Bytes, 36)); } }
        public UInt16 SequenceNumber { get { return (Extensions.ReadUshort(Bytes, 6)); } }
        public UInt16 SlotNumber { get { return (Extensions.ReadUshort(Bytes, 28)); } }
        public UInt16 SubslotNumber { get { return (Extensions.ReadUshort(Bytes, 30)); } }
        public Guid TargetUuid { get { return Extensions.ReadUuid(Bytes, 40); } }
        #endregion
    }
}
