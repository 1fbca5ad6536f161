/*
 * Byte code choosing the location format; zero is Reserved.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum LocationStructure : byte
    {
        Reserved = 0,
        TwelveLevelFormat = 1,
        SlotSubSlotFormat = 2
    }
}
