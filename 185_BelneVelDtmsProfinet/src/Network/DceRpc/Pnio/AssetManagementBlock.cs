/*
 * Wraps an asset management block and hands its block type and every byte after the first 8 to
 * AM_Info for decoding.
 */
using System.Linq;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class AssetManagementBlock : PnioBlock
    {
        public AssetManagementBlock(byte[] data)
            : base(data)
        {
            AM_Info = new AM_Info(BlockType, Bytes.Skip(8).ToArray());
        }

        public AM_Info AM_Info { get; }
    }
}
