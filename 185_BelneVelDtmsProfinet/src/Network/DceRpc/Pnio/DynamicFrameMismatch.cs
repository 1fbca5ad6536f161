/*
 * Ushort codes; the named ends are 33024 (0x8100) and 36863 (0x8FFF).
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum DynamicFrameMismatch : ushort
    {
        FrameLateError100 = 33024,
        FrameLateErrorFFF = 36863
    }
}
