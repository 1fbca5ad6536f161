/*
 * Keeps any floor that ReadFloor cannot type as raw LHS and RHS bytes and derives its lengths from
 * them. LhsBytes must hold at least one byte, because its first byte is reported as the protocol.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmUnknownFloor : DceRpcEpmFloor
    {
        public byte[] LhsBytes { get; set; } 
        public byte[] RhsBytes { get; set; }
        
        public override DceRpcEpmFloorProtocol Protocol
        {
            get { return (DceRpcEpmFloorProtocol)LhsBytes[0]; }
        }
        public override ushort LhsLength
        {
            get { return (ushort)LhsBytes.Length; }
        }
        public override ushort RhsLength
        {
            get { return (ushort)RhsBytes.Length; }
        }
    }
}
