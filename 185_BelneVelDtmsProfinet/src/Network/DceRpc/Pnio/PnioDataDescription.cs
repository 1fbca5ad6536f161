/*
 * Int codes: 1 is Input and 2 is Output.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioDataDescription : int
    {
        Input = 0x0001,
        Output = 0x0002
    }
}
