/*
 * Byte code: zero means none, and one forbids takeover.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum AddInfo : byte
    {
        None = 0,
        TakeoverIsNotAllowed = 1
    }
}
