/*
 * Holds the per-IOCR fields that ApplicationRelation.Parse fills and Write emits. Together they
 * take 16 bytes on the wire.
 */
using JetBrains.Annotations;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    [PublicAPI]
    public class IOCr
    {
        public ushort CycleCounter { get; set; }

        public byte DataStatus { get; set; }

        public ushort FrameId { get; set; }

        public ushort InitiatorUDPRTPort { get; set; }

        public IOCRType IoCrType { get; set; }

        public uint Properties { get; set; }

        public ushort ResponderUDPRTPort { get; set; }

        public byte TransferStatus { get; set; }
    }
}
