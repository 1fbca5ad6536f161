/*
 * Base class for all tower floors. ByteLength adds the two 2-byte length prefixes to the LHS and
 * RHS sizes, so an IP floor gives 4 + 1 + 4 = 9.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public abstract class DceRpcEpmFloor
    {
        public abstract ushort LhsLength { get; }
        public abstract DceRpcEpmFloorProtocol Protocol { get; }
        public abstract ushort RhsLength { get; }        
        public int ByteLength => 4 + RhsLength + LhsLength;
    }
}
