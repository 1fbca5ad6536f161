namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;

  /// <summary>
  /// The common header of a *.SAF file: format version, length and CRC of the data after the
  /// header, build time stamp.
  /// </summary>
  public class SafeFileHeader : IBinaryWritable
  {
    public uint Version { get; set; }

    public uint DataLength { get; set; }

    public uint Crc { get; set; }

    public long TimeStamp { get; set; }

    public static SafeFileHeader Read(BinaryReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      return new SafeFileHeader
      {
        Version = reader.ReadUInt32(),
        DataLength = reader.ReadUInt32(),
        Crc = reader.ReadUInt32(),
        TimeStamp = reader.ReadInt64()
      };
    }

    public void WriteBinary(BinaryWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }

      writer.Write(Version);
      writer.Write(DataLength);
      writer.Write(Crc);
      writer.Write(TimeStamp);
    }
  }
}
