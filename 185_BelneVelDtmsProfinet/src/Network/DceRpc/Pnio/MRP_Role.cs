/*
 * Ushort MRP role codes 0 to 3; zero is Disabled.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum MRP_Role : ushort
    {
        Disabled = 0,
        Client = 1,
        Manager = 2,
        AutoNegotiation = 3
    }
}
