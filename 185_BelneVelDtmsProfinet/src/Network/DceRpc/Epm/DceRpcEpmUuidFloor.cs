/*
 * Base class for floors identified by a UUID. The 19-byte LHS holds the protocol byte, the 16-byte
 * UUID and two further bytes, so with each subclass's two-byte RHS, ByteLength is 25.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public abstract class DceRpcEpmUuidFloor : DceRpcEpmFloor
    {
        public override ushort LhsLength
        {
            get { return 19; }
        }

        public override DceRpcEpmFloorProtocol Protocol
        {
            get { return DceRpcEpmFloorProtocol.Uuid; }
        }

        public byte Major { get; set; }
        public byte Minor { get; set; }

        public abstract Guid Uuid { get; }
    }
}
