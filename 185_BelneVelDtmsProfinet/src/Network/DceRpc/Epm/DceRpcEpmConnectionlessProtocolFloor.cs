/*
 * Tower floor for the connectionless protocol: a one-byte LHS holding only the protocol id and a
 * two-byte RHS with the minor version, so ByteLength is 7.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmConnectionlessProtocolFloor : DceRpcEpmFloor
    {
        public override ushort LhsLength
        {
            get { return 1; }
        }

        public override DceRpcEpmFloorProtocol Protocol
        {
            get { return DceRpcEpmFloorProtocol.Connectionless; }
        }

        public override ushort RhsLength
        {
            get { return 2; }
        }

        public ushort VersionMinor { get; set; }
    }
}
