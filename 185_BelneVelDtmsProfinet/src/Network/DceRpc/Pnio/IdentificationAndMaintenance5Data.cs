/*
 * Decodes the 158-byte data block at fixed offsets and splits its 4-byte software revision into a
 * prefix and three numbers. Strings are read with a flag of true, unlike the I&M1 and I&M4 blocks.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class IdentificationAndMaintenance5Data : PnioBlock
    {
        public const int Size = 158;

        internal IdentificationAndMaintenance5Data(byte[] data) : base(data)
        {
            // The layout is annotation 6..69 (64 bytes), order ID 70..133 (64), vendor ID 134,
            // serial number 136..151 (16), hardware revision 152 and software revision 154..157,
            // which ends exactly at Size 158.
            IM_Annotation = data.ReadString(6, 64, true);
            IM_OrderID = data.ReadString(70, 64, true);
            VendorId = data.ReadUshort(134);
            IM_Serial_Number = data.ReadString(136, 16, true);
            IM_Hardware_Revision = data.ReadUshort(152);
            IM_Software_Revision = new IM_Software_Revision(data.ReadByteArray(154, 4));
        }

        public string IM_Annotation { get; }

        public ushort IM_Hardware_Revision { get; }

        public string IM_OrderID { get; }

        public string IM_Serial_Number { get; }

        public IM_Software_Revision IM_Software_Revision { get; }

        public ushort VendorId { get; }
    }


    public class IM_Software_Revision
    {
        internal IM_Software_Revision(char revisionPrefix, byte revisionEnhancement, byte revisionBugFix, byte revisionChange)
        {
            // Enum.TryParse matches a member name without regard to case, and it also accepts
            // digit strings. A character '3' therefore parses as the value 3, not as the character
            // code 51. When parsing fails, the character code itself is cast to the enum.
            SWRevisionPrefix = Enum.TryParse(revisionPrefix.ToString(), true, out SoftwareRevisionType parsedPrefix) ? parsedPrefix : (SoftwareRevisionType)revisionPrefix;
            SWRevision_Functional_Enhancement = revisionEnhancement;
            SWRevision_Bug_Fix = revisionBugFix;
            IM_SWRevision_Internal_Change = revisionChange;
        }

        /// <summary>
        /// Byte 0 becomes the prefix character through Convert.ToChar, and bytes 1 to 3 are the
        /// enhancement, bug-fix and internal-change numbers. The array needs at least 4 bytes.
        /// </summary>
        internal IM_Software_Revision(byte[] swRevisionStream) : this(Convert.ToChar(swRevisionStream[0]), swRevisionStream[1], swRevisionStream[2], swRevisionStream[3])
        {
        }

        public byte IM_SWRevision_Internal_Change { get; }

        public byte SWRevision_Bug_Fix { get; }

        public byte SWRevision_Functional_Enhancement { get; }

        public SoftwareRevisionType SWRevisionPrefix { get; }

        public override string ToString()
        {
            var version = new Version(SWRevision_Functional_Enhancement, SWRevision_Bug_Fix, IM_SWRevision_Internal_Change);
            // Joins the prefix enum's text with a three-part version; bytes 2, 1 and 0 give the
            // version part "2.1.0".
            return SWRevisionPrefix + version?.ToString();
        }

        internal string GetFirmwareVersion(ushort imCounter)
        {
            return new Version(SWRevision_Functional_Enhancement, SWRevision_Bug_Fix, IM_SWRevision_Internal_Change, imCounter).ToString();
        }
    }

}
