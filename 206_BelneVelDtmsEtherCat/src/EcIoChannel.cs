/*
 * Plain data record for one EtherCAT I/O channel: its signal and data types, PDO bit position and
 * index, object dictionary entry and visibility flag.
 */
using System;

namespace BelneVel.Dtms.EtherCat
{
    public class EcIoChannel
    {
        public string Name { get; set; }
        public uint BitLength { get; set; }
        public uint SignalType { get; set; }
        public string FdtName { get; set; }
        public uint DataType { get; set; }
        public uint IecDataType { get; set; }
        /// <summary>
        /// For input channels this comes from the transmit PDO reference, and for every other
        /// signal type from the receive one.
        /// </summary>
        public uint BitPosition { get; set; }
        public uint Index { get; set; }
        public ushort OdIndex { get; set; }
        public byte OdSubIndex { get; set; }
        public bool Visible { get; set; }
    }
}
