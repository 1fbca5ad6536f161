/*
 * Int media codes 1 to 3: copper, fiber optics and radio.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioMediaType : int
    {
        Copper = 0x0001,
        FiberOptics = 0x0002,
        Radio = 0x0003
    }
}
