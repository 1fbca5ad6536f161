/*
 * Reads and writes a 10-byte little-endian content block of a 32-bit Checksum, a 32-bit Time and a
 * 16-bit Date, in that order. CsScidRoot embeds it between its Id and its Crc.
 */
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.CsScid
{
    /// <summary> C# representation of `CsScidContent_t`</summary>
    public class CsScidContent : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            Checksum = reader.ReadUInt32();
            Time = reader.ReadUInt32();
            Date = reader.ReadUInt16();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Checksum);
            writer.Write(Time);
            writer.Write(Date);
        }

        public uint Checksum { get; set; }

        public uint Time { get; set; }

        public ushort Date { get; set; }
    }
}
