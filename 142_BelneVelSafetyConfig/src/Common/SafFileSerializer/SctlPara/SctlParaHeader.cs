/*
 * Reads and writes the 16-byte header of a parameter file: Version, DeviceCount, DataLength and
 * Crc as 32-bit little-endian values. SctlParaRoot uses DeviceCount to decide how many Device
 * entries to read.
 */
using System;
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara
{
    /// <summary> C# representation of `SctlParaHeader_t`</summary>
    public class SctlParaHeader : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            Version = reader.ReadUInt32();
            DeviceCount = reader.ReadUInt32();
            DataLength = reader.ReadUInt32();
            Crc = reader.ReadUInt32();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Version);
            writer.Write(DeviceCount);
            writer.Write(DataLength);
            writer.Write(Crc);
        }

        public uint Crc { get; set; }

        public uint DataLength { get; set; }

        public uint DeviceCount { get; set; }

        public uint Version { get; set; }

        /// <summary>
        /// Adds the byte lengths of the four uint fields, 4 + 4 + 4 + 4 = 16, whatever their
        /// values, which matches what WriteBinary emits.
        /// </summary>
        public int GetSize()
        {
            return BitConverter.GetBytes(Crc).Length + BitConverter.GetBytes(DataLength).Length +
                   BitConverter.GetBytes(DeviceCount).Length + BitConverter.GetBytes(Version).Length;
        }
    }
}
