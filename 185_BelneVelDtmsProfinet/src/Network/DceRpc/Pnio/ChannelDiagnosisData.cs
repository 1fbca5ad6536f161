/*
 * Decodes a 6-byte channel entry: the channel number at offset 0, two channel-property bytes at 2
 * and the error type at 4. All three are read once in the constructor. The base constructor,
 * called with data, runs before the null check in the body.
 */
using System;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio.Enumerations;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class ChannelDiagnosisData : UserStructure
    {
        public const int Size = 6;

        internal ChannelDiagnosisData(byte[] data) : base(data, 0)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            ChannelNumber = data.ReadUshort(0);
            ChannelProperties = new ChannelProperties(data.ReadByteArray(2, 2));
            ChannelErrorType = (ChannelErrorType)data.ReadUshort(4);
        }

        public ChannelErrorType ChannelErrorType { get; }

        public ushort ChannelNumber { get; }

        public ChannelProperties ChannelProperties { get; }
    }
}
