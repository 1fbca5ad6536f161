/*
 * Ushort IO communication relation kinds, numbered 1 to 4.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum IOCRType : ushort
    {
        InputCR = 1,
        OutputCR = 2,
        MulticastProviderCR = 3,
        MulticastConsumerCR = 4,
    }
}
