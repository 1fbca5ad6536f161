using System.Collections.Generic;
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.SctlCrcImg
{
    public class SctlCrcImgRecord : IBinaryReadable, IBinaryWritable
    {
        private const int FileNameLength = 13;
        
        public void ReadBinary(BinaryReader reader)
        {
            // Exactly 13 chars are read through the reader's encoding. Padding NULs stay in
            // FileName, so a read-write round trip keeps the field at 13.
            var chars = reader.ReadChars(FileNameLength);
            FileName = new string(chars);
            FileSize = reader.ReadBigEndianUint();
            CountCrcs = reader.ReadBigEndianUint();
            CrcList = new List<uint>();
            for(int i=0; i<CountCrcs; i++)
            {
                var crc = reader.ReadBigEndianUint();
                CrcList.Add(crc);
            }
        }

        public void WriteBinary(BinaryWriter writer)
        {
            char[] filename = FileName.ToCharArray();
            // Names longer than 13 chars are cut to 13, and shorter ones are padded with NUL.
            for(int i=1; i<=FileNameLength; i++)
            {
                if(i <= filename.Length) 
                {
                    writer.Write(filename[i-1]);
                }
                else
                {
                    writer.Write('\0');
                }
            }
            writer.WriteBigEndianUint(FileSize);
            // The stored count is written, not CrcList.Count. The two must agree for the reader.
            writer.WriteBigEndianUint(CountCrcs);
            foreach(var crc in CrcList)
            {
                writer.WriteBigEndianUint(crc);
            }
        }

        /// <summary> How much crc's this struct contains.</summary>
        public uint CountCrcs { get; set; }

        /// <summary> List of crc's used by the implementation of the <see cref="SctlCrcImgRoot.SumCrc" />.
        ///           Used by the SafePLC to determine if each file (from this list) is a valid file.</summary>
        public List<uint> CrcList { get; set; }

        /// <summary> The filename without extension </summary>
        public string FileName { get; set; }

        /// <summary> Size in byte if this .saf file</summary>
        public uint FileSize { get; set; }
    }
}
