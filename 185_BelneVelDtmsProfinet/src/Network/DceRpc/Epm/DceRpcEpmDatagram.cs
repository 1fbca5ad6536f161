/*
 * Base class for endpoint mapper datagrams. It fixes the interface UUID to the endpoint mapper v4
 * UUID and exposes the operation number as DceRpcEpmOperations. Outgoing packets are built from a
 * body length, a packet type, an operation and an activity; received packets wrap the raw bytes.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public abstract class DceRpcEpmDatagram: DceRpcDatagram
    {
        public DceRpcEpmOperations Operation
        {
            get { return (DceRpcEpmOperations)OperationNumber; }
            set { OperationNumber = (ushort)value; }
        }

        protected DceRpcEpmDatagram(
            int fragmentLength,
            DceRpcPacketType packetType,
            DceRpcEpmOperations operation,
            Guid activity)
            : base(fragmentLength, packetType, DceRpcDatagram.EndPointMapperV4Uuid, (ushort)operation, activity)
        {
        }

        protected DceRpcEpmDatagram(byte[] data)
            : base(data)
        {
        }
    }
}
