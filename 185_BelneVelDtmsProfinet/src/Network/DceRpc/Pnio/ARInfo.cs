/*
 * Byte code for an AR's ownership or lock state, numbered 0 to 5, with 5 named Reserved.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// As response of Control.Request
    /// </summary>
    public enum ARInfo : byte
    {
        Own = 0,
        ApplicationReadyPending = 1,
        SuperordinatedLocked = 2,
        LockedByIOController = 3,
        LockedByIOSupervisor = 4,
        Reserved = 5
    }
}
