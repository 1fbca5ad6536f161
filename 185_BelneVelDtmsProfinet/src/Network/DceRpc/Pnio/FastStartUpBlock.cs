/*
 * Emits a block with no payload: Write returns only the header followed by two padding bytes.
 */
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Block for ARFSUDataAdjust
    /// </summary>
    public class FastStartUpBlock : PnioBlockHeader, IRecordDataWrite
    {
        public FastStartUpBlock() : base(PnioBlockType.FastStartUpBlock)
        {
        }

        public byte[] Write()
        {
            var result = new List<byte>();
            result.AddRange(WriteHeader());
            result.AddPadding(2);
            return result.ToArray();
        }
    }
}
