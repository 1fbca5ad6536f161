/*
 * Reads and writes a 6-byte block of a 32-bit Time followed by a 16-bit Date. CsTunidUnid nests it
 * after its node id, and CsTunidReader returns both fields through GetTime and GetDate.
 */
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.CsTunid
{
        /// <summary> C# representation of `CsTunidSnn_t`</summary>
    public class CsTunidSnn : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            Time = reader.ReadUInt32();
            Date = reader.ReadUInt16();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Time);
            writer.Write(Date);
        }

        public uint Time { get; set; }

        public ushort Date { get; set; }
    }
}
