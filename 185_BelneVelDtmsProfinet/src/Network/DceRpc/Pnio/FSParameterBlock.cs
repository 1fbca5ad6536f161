/*
 * Builds the FSParameterBlock: a header, two padding bytes, the mode as a 4-byte big-endian value
 * and the 16 bytes of FSParameterUUID. The mode is always On.
 */
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public sealed class FSParameterBlock : PnioBlockHeader, IRecordDataWrite
    {
        public const int Size = 24;

        public FSParameterBlock() : base(PnioBlockType.FSParameterBlock)
        {
            FastStartupParameterMode = FSParameterMode.On;
            FastStartupParameterUUID = new FSParameterUUID();
            // Size is used both as the header's BlockLength and as the list capacity in Write.
            BlockLength = Size;
        }

        public FSParameterMode FastStartupParameterMode { get; }

        public FSParameterUUID FastStartupParameterUUID { get; }

        public byte[] Write()
        {
            var result = new List<byte>(Size);
            result.AddRange(WriteHeader());
            result.AddPadding(2);
            result.AddRange(((int) FastStartupParameterMode).WriteToBigEndian());
            result.AddRange(FastStartupParameterUUID.Write());
            return result.ToArray();
        }
    }
}
