/*
 * Tower floor carrying a UDP port: a one-byte protocol LHS and a two-byte RHS that ReadFloor reads
 * big-endian into Port, so ByteLength is 7.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmUdpPortFloor : DceRpcEpmFloor
    {
        public override ushort LhsLength
        {
            get { return 1; }
        }
        public override DceRpcEpmFloorProtocol Protocol
        {
            get { return DceRpcEpmFloorProtocol.Udp; }
        }
        public override ushort RhsLength
        {
            get { return 2; }
        }

        public ushort Port { get; set;}
    }
}
