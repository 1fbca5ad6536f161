/*
 * Each member's value is the interval in milliseconds, so (uint)Time300Ms is 300.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum FSHelloInterval : uint
    {
        Time30Ms = 30,
        Time50Ms = 50,
        Time100Ms = 100,
        Time300Ms = 300,
        Time500Ms = 500,
        Time1000Ms = 1000
    }
}
