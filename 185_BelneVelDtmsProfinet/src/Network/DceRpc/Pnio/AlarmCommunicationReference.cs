/*
 * Builds and reads an alarm communication reference block: the constructor writes fields in order
 * from offset 6, each ref write moving the index on by two or four bytes, and each getter reads
 * back from the offset its field was written to. A built block therefore returns its own
 * arguments, except for the port and properties fields, which take fixed values.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class AlarmCommunicationReference : PnioBlock
    {
        public PnioAlarmCrType AlarmCrType => (PnioAlarmCrType) Bytes.ReadUshort(6);
        public ushort UdpPort => Bytes.ReadUshort(8);
        public uint Properties => Bytes.ReadUint(10);
        public ushort TimeoutFactor => Bytes.ReadUshort(14);
        public ushort Retries => Bytes.ReadUshort(16);

        public ushort LocalAlarmReference => Bytes.ReadUshort(18);

        public ushort MaxAlarmDataLength => Bytes.ReadUshort(20);

        public ushort AlarmTagHigh => Bytes.ReadUshort(22);
        public ushort AlarmTagLow => Bytes.ReadUshort(24);

        internal AlarmCommunicationReference(PnioAlarmCrType alarmCrType, ushort timeoutFactor, ushort retries,
            ushort localAlarmReference, ushort maxAlarmDataLength, ushort alarmTagHigh, ushort alarmTagLow) : base(
                PnioBlockType.AlarmCommunicationReference, 22)
        {
            var index = 6;
            Bytes.WriteUshort(ref index, (ushort) alarmCrType);
            // The UDP port slot gets the constant 0x8892, not an argument, and UdpPort reads it
            // back from offset 8.
            Bytes.WriteUshort(ref index, 0x8892);
            // Properties are written with all bits clear.
            Bytes.WriteUint(ref index, 0x00000000);
            Bytes.WriteUshort(ref index, timeoutFactor);
            Bytes.WriteUshort(ref index, retries);
            Bytes.WriteUshort(ref index, localAlarmReference);
            Bytes.WriteUshort(ref index, maxAlarmDataLength);
            Bytes.WriteUshort(ref index, alarmTagHigh);
            Bytes.WriteUshort(ref index, alarmTagLow);
        }
    }
}
