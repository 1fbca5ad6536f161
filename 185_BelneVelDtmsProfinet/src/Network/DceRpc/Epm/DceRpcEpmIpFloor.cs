/*
 * Tower floor carrying an IPv4 address: a one-byte protocol LHS and a four-byte RHS that ReadFloor
 * turns into IP, so ByteLength is 9.
 */
using System.Net;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmIpFloor : DceRpcEpmFloor
    {
        public override ushort LhsLength
        {
            get { return 1; }
        }
        
        public override DceRpcEpmFloorProtocol Protocol
        {
            get { return DceRpcEpmFloorProtocol.Ip; }
        }
        public override ushort RhsLength
        {
            get { return 4; }
        }

        public IPAddress IP { get; set; }
    }
}
