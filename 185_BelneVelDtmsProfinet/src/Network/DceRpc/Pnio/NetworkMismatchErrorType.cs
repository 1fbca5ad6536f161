/*
 * Ushort sub-codes: zero is Unspecified, and 32768 (0x8000) is FrameDroppedNoResource.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// EventPnioNetworkMismatch
    /// </summary>
    public enum NetworkMismatchErrorType : ushort
    {
        Unspecified = 0,
        FrameDroppedNoResource = 32768
    }
}
