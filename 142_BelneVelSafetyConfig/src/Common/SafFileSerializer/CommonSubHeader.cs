/*
 * Reads and writes a 12-byte sub-header: an 8-byte version block followed by a 32-bit record
 * count. CommonSubHeader hands the first 8 bytes to CommonVersionInformation, which reads and
 * writes its four 16-bit parts in one fixed order. SafeDevRoot and UserPdiRoot use NumberOfRecords
 * to decide how many records follow.
 */
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer
{
    /// <summary> C# representation of `SubHeader_t`</summary>
    public class CommonSubHeader : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            // A new version object is created on every read, so values from an earlier read are
            // replaced rather than merged.
            CommonVersionInformation = new CommonVersionInformation();
            CommonVersionInformation.ReadBinary(reader);
            NumberOfRecords = reader.ReadUInt32();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            // CommonVersionInformation must already be set, either by ReadBinary or by the caller,
            // because it is not created here.
            CommonVersionInformation.WriteBinary(writer);
            writer.Write(NumberOfRecords);
        }

        public CommonVersionInformation CommonVersionInformation { get; set; }

        public uint NumberOfRecords { get; set; }
    }

    /// <summary> C# representation of `VersionInformation_t`. CommonVersionInformation is a CommonSubHeader file part </summary>
    public class CommonVersionInformation : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            MajorVersionMajorPart = reader.ReadUInt16();
            MajorVersionMinorPart = reader.ReadUInt16();
            MinorVersionMajorPart = reader.ReadUInt16();
            MinorVersionMinorPart = reader.ReadUInt16();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(MajorVersionMajorPart);
            writer.Write(MajorVersionMinorPart);
            writer.Write(MinorVersionMajorPart);
            writer.Write(MinorVersionMinorPart);
        }

        public ushort MajorVersionMajorPart { get; set; }

        public ushort MajorVersionMinorPart { get; set; }

        public ushort MinorVersionMajorPart { get; set; }

        public ushort MinorVersionMinorPart { get; set; }
    }
}
