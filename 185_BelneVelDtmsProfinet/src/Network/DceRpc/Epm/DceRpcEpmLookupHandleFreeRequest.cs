/*
 * Builds the request that releases an endpoint mapper lookup handle. The 20-byte body is only the
 * handle, written at byte 80. The setter rejects null and any length other than 20, so the
 * constructor throws on a bad handle before the request can be sent.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmLookupHandleFreeRequest: DceRpcEpmDatagram
    {
        public byte[] Handle
        {
            get { return ReadByteArray(80, 20); }
            set
            {
                if(value==null)
                {
                    throw new ArgumentNullException();
                }

                if(value.Length!=20)
                {
                    throw new ArgumentException();
                }

                WriteByteArray(value, 80);
            }
        }
        public DceRpcEpmLookupHandleFreeRequest(
            byte[] handle,
            Guid activity)
            : base(20,
                DceRpcPacketType.Request,
                DceRpcEpmOperations.LookupHandleFree,
                activity)
        {
            Handle = handle;
        }
    }
}
