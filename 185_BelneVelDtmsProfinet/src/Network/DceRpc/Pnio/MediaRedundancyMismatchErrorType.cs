/*
 * Ushort sub-codes 0x8000, 0x8001 and 0x8003; 0x8002 has no name.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum MediaRedundancyMismatchErrorType : ushort
    {
        ManagerRoleFail = 32768,

        MRPRingOpen = 32769,

        MultipleManagers = 32771
    }
}
