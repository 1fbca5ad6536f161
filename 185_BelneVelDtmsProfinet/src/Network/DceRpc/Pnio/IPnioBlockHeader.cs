/*
 * Header fields of a PNIO block: its type, its length, and its high and low version bytes.
 * WriteHeader returns the header as a byte array.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public interface IPnioBlockHeader
    {
        ushort BlockLength { get; }

        PnioBlockType BlockType { get; }

        byte VersionHigh { get; }

        byte VersionLow { get; }

        byte[] WriteHeader();
    }
}
