/*
 * Int ring state; Open is zero, so a default value reads as Open.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioRingState : int
    {
        Open = 0x0000
    }
}
