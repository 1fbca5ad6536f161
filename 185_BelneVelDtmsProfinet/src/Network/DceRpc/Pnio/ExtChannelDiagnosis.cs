namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Extended diagnosis item: the base 6 bytes plus the extended type at 6 and the added value at
    /// 8.
    /// </summary>
    public class ExtChannelDiagnosis : ChannelDiagnosisData
    {
        /// <summary>
        /// Copies from offset to the end of data, so Bytes can be longer than this one item.
        /// </summary>
        internal ExtChannelDiagnosis(byte[] data, int offset)
            : base(data.ReadByteArray(ref offset, data.Length - offset))
        {
        }

        /// <summary>
        /// This function provides read access to the ExtChannelErrorType type.
        /// </summary>
        public ushort ExtChannelErrorType
        {
            get
            {
                return Bytes.ReadUshort(6);
            }
            set
            {
                Bytes.WriteUshort(6, value);
            }
        }


        /// <summary>
        /// This function provides read access to the ExtChannelAddValue type.
        /// </summary>
        public uint ExtChannelAddValue
        {
            get
            {
                return Bytes.ReadUint(8);
            }
            set
            {
                Bytes.WriteUint(8, value);
            }
        }
    }
}
