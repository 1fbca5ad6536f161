/*
 * Reads and writes a short info file made of the 20-byte common file header followed directly by
 * an 8-byte version block, 28 bytes in all.
 */
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.SctlInfo
{
    public class SctlInfoRoot : IBinaryReadable, IBinaryWritable
    {
        /// <summary>Serialize from binary</summary>
        public void ReadBinary(BinaryReader reader)
        {
            Header = new CommonFileHeader();
            Header.ReadBinary(reader);
            
            // The version block comes straight after the header, with no record count, unlike
            // CommonSubHeader, which pairs the block with a count.
            CommonVersionInformation = new CommonVersionInformation();
            CommonVersionInformation.ReadBinary(reader);
        }

        /// <summary>Serialize to binary</summary>
        public void WriteBinary(BinaryWriter writer)
        {
            Header.WriteBinary(writer);
            CommonVersionInformation.WriteBinary(writer);
        }

        /// <summary>Version information contained in the file header</summary>
        public CommonVersionInformation CommonVersionInformation { get; set; }

        /// <summary> Package header </summary>
        public CommonFileHeader Header { get; set; }
    }
}
