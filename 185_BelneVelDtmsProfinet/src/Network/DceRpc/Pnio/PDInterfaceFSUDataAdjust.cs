/*
 * Builds the PDInterfaceFSUDataAdjust record, which wraps one FSHelloBlock built from the caller's
 * parameters. Write emits this header, two padding bytes and the hello block's bytes.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Profinet.Interfaces;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public sealed class PDInterfaceFSUDataAdjust : PnioBlockHeader, IRecordDataWrite
    {
        public PDInterfaceFSUDataAdjust(IFastStartupParameters fsuParameters) : base(PnioBlockType.PDInterfaceFSUDataAdjust)
        {
            FSHelloBlock = new FSHelloBlock(fsuParameters);

            // With the hello block's fixed length of 20, this gives 20 + 4 + 2 + 2 = 28.
            BlockLength = (ushort) (FSHelloBlock.BlockLength +
                                    4 +  // + BlockType + BlockLength
                                    2 + // + BlockVersionHigh + BlockVersionLow
                                    2 //1.0, 1.4 Padding
                );
        }

        public FSHelloBlock FSHelloBlock { get; }

        public byte[] Write()
        {
            var result = new List<byte>(BlockLength);
            result.AddRange(WriteHeader());
            result.AddPadding(2);
            var helloBlock = FSHelloBlock.Write();
            result.AddRange(helloBlock);
            return result.ToArray();
        }
    }
}
