/*
 * Ushort operation numbers 0 to 5, in order from Connect to ReadImplicit.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioOperations : ushort
    {
        Connect = 0,
        Release = 1,
        Read = 2,
        Write = 3,
        Control = 4,
        ReadImplicit = 5
    }
}
