/*
 * Int codes: 0 off, 1 on, and 2 and 3 reserved.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum FSParameterMode
    {
        Off = 0,
        On = 1,
        Reserved_1 = 2,
        Reserved_2 = 3
    }
}
