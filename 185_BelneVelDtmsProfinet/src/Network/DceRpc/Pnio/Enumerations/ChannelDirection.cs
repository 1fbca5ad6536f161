/*
 * Int-backed channel direction; InputOutput, 3, equals Input | Output numerically.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio.Enumerations
{
    public enum ChannelDirection
    {
        ManufacturerSpecific = 0,
        Input = 1,
        Output = 2,
        InputOutput = 3
    }
}
