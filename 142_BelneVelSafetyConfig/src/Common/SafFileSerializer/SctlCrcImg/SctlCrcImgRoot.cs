/*
 * Reads and writes a CRC image file: a big-endian SctlCrcImgHeader, then FilesCount
 * SctlCrcImgRecord entries, then a trailing 32-bit SumCrc. The header's FilesCount sets how many
 * records are read, while writing emits whatever Records holds.
 */
using System.Collections.Generic;
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.SctlCrcImg
{
    public class SctlCrcImgRoot : IBinaryReadable, IBinaryWritable
    {
        /// <summary>Serialize from binary</summary>
        public void ReadBinary(BinaryReader reader)
        {
            Header = new SctlCrcImgHeader();
            Header.ReadBinary(reader);
            Records = new List<SctlCrcImgRecord>();
            for(int i=0; i < Header.FilesCount; i++)
            {
                var record = new SctlCrcImgRecord();
                record.ReadBinary(reader);
                Records.Add(record);
            }
            // SumCrc is read and written with the default little-endian BinaryReader and
            // BinaryWriter calls, not with the big-endian extensions that the header and records
            // use.
            SumCrc = reader.ReadUInt32();
        }

        /// <summary>Serialize to binary</summary>
        public void WriteBinary(BinaryWriter writer)
        {
            Header.WriteBinary(writer);
            foreach(var record in Records)
            {
                record.WriteBinary(writer);
            }
            writer.Write(SumCrc);            
        }

        public SctlCrcImgHeader Header { get; set; }
        
        public List<SctlCrcImgRecord> Records { get; set; }
        
        /// <summary> This is just the sum of all FileSizes of the list SctlCrcImgRecord.</summary>
        public uint SumCrc { get; set; }
    }
}
