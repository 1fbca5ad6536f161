/*
 * Ushort sub-codes 0x8000 and 0x8002; 0x8001 has no name.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum FiberOpticMismatchErrorType : ushort
    {
        Unspecified = 0,
        PowerBudget = 32768,
        MasterLifeSignFailure = 32770
    }
}
