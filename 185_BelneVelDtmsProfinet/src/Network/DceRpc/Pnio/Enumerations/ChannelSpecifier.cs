/*
 * Int-backed channel specifier codes 0 to 3.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio.Enumerations
{
    public enum ChannelSpecifier
    {
        AllSubsequentDisappears = 0,
        Appears = 1,
        Disappears = 2,
        DisappearsOtherRemain = 3
    }
}
