/*
 * Reads and writes a 10-byte block of a 32-bit Nodeid followed by the nested CsTunidSnn time and
 * date. CsTunidReader hands Nodeid out through GetIpAddress.
 */
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.CsTunid
{
    /// <summary> C# representation of `CsTunidUnid_t`</summary>
    public class CsTunidUnid : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            Nodeid = reader.ReadUInt32();
            // A fresh Snn is created on each read, so earlier values are replaced.
            Snn = new CsTunidSnn();
            Snn.ReadBinary(reader);
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Nodeid);
            Snn.WriteBinary(writer);
        }

        public uint Nodeid { get; set; }

        public CsTunidSnn Snn { get; set; }
    }
}
