/*
 * Reads and writes one device entry: a 32-bit DataLength, a 32-bit Location, a 64-bit TimeStamp
 * and then DataLength bytes of parameter data. The first four of those bytes are also exposed as
 * ParameterCrc.
 */
using System;
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara
{
    /// <summary> C# representation of `Device_t`</summary>
    public class Device : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            DataLength = reader.ReadUInt32();
            Location = reader.ReadUInt32();
            TimeStamp = reader.ReadUInt64();
            ParameterData = reader.ReadBytes((int)DataLength);
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(DataLength);
            writer.Write(Location);
            writer.Write(TimeStamp);
            // ParameterData is written as it stands and DataLength is not recomputed, so both must
            // be changed together to read back.
            writer.Write(ParameterData);
        }

        public uint DataLength { get; set; }

        public uint Location { get; set; }

        /// <summary>
        /// Reads and overwrites ParameterData bytes 0 to 3 in host byte order, so ParameterData
        /// must already hold at least four bytes.
        /// </summary>
        public uint ParameterCrc
        {
            get { return BitConverter.ToUInt32(ParameterData, 0); }
            set { Array.Copy(BitConverter.GetBytes(value), ParameterData, 4); }
        }

        public byte[] ParameterData { get; set; }

        public ulong TimeStamp { get; set; }
    }
}
