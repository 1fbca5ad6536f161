/*
 * Int port state codes 1 to 7. No member is zero, so default(PnioPortState) has no name.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioPortState : int
    {
        Up = 0x0001,
        Down = 0x0002,
        Testing = 0x0003,
        Unknown = 0x0004,
        Dormant = 0x0005,
        NotPresent = 0x0006,
        LowerLayerDown = 0x0007
    }
}
