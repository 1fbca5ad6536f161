/*
 * Endpoint-mapper operation numbers; Lookup and LookupHandleFree are aliases with the same values
 * as the LookUp spellings.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public enum DceRpcEpmOperations : ushort
    {
        LookUp = 0x02,
        LookUpHandleFree = 0x04,
        Lookup = LookUp,
        LookupHandleFree = LookUpHandleFree
    }
}
