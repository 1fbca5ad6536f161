/*
 * Decodes the record once, in the constructor, into read-only properties at fixed offsets from 6
 * to 59, so later property reads never go back to the byte array.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class IdentificationAndMaintenance0 : PnioBlock
    {
        internal IdentificationAndMaintenance0(byte[] data) : base(data)
        {
            VendorID = Bytes.ReadUshort(6);
            // Text fields have fixed widths: 20 from offset 8 and 16 from offset 28.
            OrderID = Bytes.ReadString(8, 20, true);
            IM_Serial_Number = Bytes.ReadString(28, 16, true);
            IM_Hardware_Revision = Bytes.ReadUshort(44);
            IM_Software_Revision = new IM_Software_Revision(Bytes.ReadChar(46), Bytes.ReadByte(47),
                Bytes.ReadByte(48), Bytes.ReadByte(49));
            IM_Revision_Counter = Bytes.ReadUshort(50);
            IM_Profile_ID = Bytes.ReadUshort(52);
            IM_Profile_Specific_Type = Bytes.ReadUshort(54);
            // Two bytes become a major.minor string; e.g. bytes 1 and 2 give "1.2".
            IM_Version = new System.Version(Bytes.ReadByte(56), Bytes.ReadByte(57)).ToString();
            IM_Supported = Bytes.ReadUshort(58);
        }

        public ushort IM_Hardware_Revision { get; }
        public ushort IM_Profile_ID { get; }
        public ushort IM_Profile_Specific_Type { get; }
        public ushort IM_Revision_Counter { get; }
        public string IM_Serial_Number { get; }
        public IM_Software_Revision IM_Software_Revision { get; }
        public ushort IM_Supported { get; }
        public string IM_Version { get; }
        public string OrderID { get; }
        public ushort VendorID { get; }

        /// <summary>
        /// Passes the revision counter to the software revision, which does the formatting.
        /// </summary>
        public string GetFirmwareVersion()
        {
            return IM_Software_Revision.GetFirmwareVersion(IM_Revision_Counter);
        }
    }
}
