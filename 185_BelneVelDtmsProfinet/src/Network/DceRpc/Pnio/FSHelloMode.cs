/*
 * Uint mode codes 0 to 3, with 3 named Reserved.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum FSHelloMode : uint
    {
        Off = 0,
        On_LinkUp = 1,
        On_LinkUp_After_Delay = 2,
        Reserved = 3
    }
}
