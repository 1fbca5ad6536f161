/*
 * Builds the ARFSUDataAdjust record. Write emits the block header, two padding bytes and then the
 * bytes of the embedded FSParameterBlock. The constructor creates both child blocks and fixes the
 * header length.
 */
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public sealed class ARFSUDataAdjust : PnioBlockHeader, IRecordDataWrite
    {
        public ARFSUDataAdjust() : base(PnioBlockType.ARFSUDataAdjust)
        {
           FastStartupParameterBlock = new FSParameterBlock();
           this.FastStartUpBlock = new FastStartUpBlock();
           // BlockLength is set to a constant 32 here rather than computed from the child blocks.
           BlockLength = 32;
        }

        public FastStartUpBlock FastStartUpBlock { get; }

        public FSParameterBlock FastStartupParameterBlock { get; }

        public byte[] Write()
        {
            var result = new List<byte>();
            result.AddRange(WriteHeader());
            result.AddPadding(2);
            var fastStartupParameterBlock = FastStartupParameterBlock.Write();
            result.AddRange(fastStartupParameterBlock);
            return result.ToArray();
        }
    }
}
