/*
 * Reads and writes a root record of a 32-bit Id, the nested CsTunidUnid (node id plus time and
 * date) and a trailing 32-bit Crc. CsTunidReader deserializes it from a file and exposes its
 * fields.
 */
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.CsTunid
{
    /// <summary> C# representation of `CsTunidRoot_t`</summary>
    public class CsTunidRoot : IBinaryReadable, IBinaryWritableCip
    {
        public void ReadBinary(BinaryReader reader)
        {
            Id = reader.ReadUInt32();
            Unid = new CsTunidUnid();
            Unid.ReadBinary(reader);
            Crc = reader.ReadUInt32();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Id);
            Unid.WriteBinary(writer);
            writer.Write(Crc);
        }

        /// <summary>
        /// Emits the same bytes as WriteBinary without the trailing Crc: 4 bytes of Id plus 10 of
        /// Unid, 14 in all, for checksum calculation.
        /// </summary>
        public void WriteBinaryForChecksum(BinaryWriter writer)
        {
            writer.Write(Id);
            Unid.WriteBinary(writer);
        }

        public uint Id { get; set; }

        public CsTunidUnid Unid { get; set; }
        public uint Crc { get; set; }
    }
}
