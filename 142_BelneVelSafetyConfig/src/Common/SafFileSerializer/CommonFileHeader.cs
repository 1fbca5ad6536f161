/*
 * Reads and writes a fixed 20-byte file header as little-endian fields in the order Version,
 * DataLength, Crc, TimeStamp. ReadBinary and WriteBinary use the same field order, so a header
 * read from a stream writes back byte for byte.
 */
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer
{
    /// <summary> C# representation of `FileHeader_t`</summary>
    public class CommonFileHeader : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            Version = reader.ReadUInt32();
            DataLength = reader.ReadUInt32();
            Crc = reader.ReadUInt32();
            TimeStamp = reader.ReadUInt64();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Version);
            writer.Write(DataLength);
            writer.Write(Crc);
            writer.Write(TimeStamp);
        }

        public uint Crc { get; set; }

        public uint DataLength { get; set; }

        public ulong TimeStamp { get; set; }

        public uint Version { get; set; }
    }
}
