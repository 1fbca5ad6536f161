/*
 * Reads and writes a root record laid out as a 32-bit Id, the nested 10-byte CsScidContent block
 * and a trailing 32-bit Crc.
 */
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.CsScid
{
    /// <summary> C# representation of `CsScidRoot_t`</summary>
    public class CsScidRoot : IBinaryReadable, IBinaryWritableCip
    {
        public void ReadBinary(BinaryReader reader)
        {
            Id = reader.ReadUInt32();
            Content = new CsScidContent();
            Content.ReadBinary(reader);
            Crc = reader.ReadUInt32();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Id);
            Content.WriteBinary(writer);
            writer.Write(Crc);
        }

        /// <summary>
        /// Emits the same bytes as WriteBinary except the trailing Crc, 4 + 10 = 14 bytes, so a
        /// checksum can be taken over the record without its own Crc field.
        /// </summary>
        public void WriteBinaryForChecksum(BinaryWriter writer)
        {
            writer.Write(Id);
            Content.WriteBinary(writer);
        }

        public uint Id { get; set; }

        public uint Crc { get; set; }

        public CsScidContent Content { get; set; }
    }
}
