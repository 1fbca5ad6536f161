/*
 * Ushort sub-codes 32768 to 32770, which is 0x8000 to 0x8002, with no gaps.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum IsochronousModeMismatchErrorType : ushort
    {
        OutputUpdateMissingOrOutOfOrder = 32768,

        InputTimeFailure = 32769,

        MasterLifeSignFailure = 32770
    }
}
