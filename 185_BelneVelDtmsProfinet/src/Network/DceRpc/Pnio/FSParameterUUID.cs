/*
 * Supplies the fixed GUID written into FSParameterBlock. Guid.ToByteArray stores its first three
 * fields little-endian.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Block of FSParameterBlock
    /// </summary>
    [PublicAPI]
    public class FSParameterUUID : IRecordDataWrite
    {
        public const int Size = 16;

        public FSParameterUUID()
        {
            Value = new Guid("72237d03-2116-4760-96cb-4a3fe2e0d175");
        }

        public Guid Value { get; }

        public byte[] Write()
        {
            return Value.ToByteArray();
        }
    }
}
