/*
 * Single-bit ushort flags that combine with bitwise OR; for example BroadCast | Fragment is 0x4000
 * | 0x0400 = 0x4400.
 */
using System;
namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    [Flags]
    public enum DceRpcFlags : ushort
    {
        BroadCast = 16384,
        Idempotent = 8192,
        Maybe = 4096,
        NoFack = 2048,
        Fragment = 1024,
        LastFragment = 512,
        CancelPending = 2
    }

}
