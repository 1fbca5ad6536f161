namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;


  public class SafetyConfigVersion : IBinaryWritable
  {
    public ushort Major { get; set; }

    public ushort Minor { get; set; }

    public ushort Build { get; set; }

    public ushort Private { get; set; }


    public void WriteBinary(BinaryWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }

      writer.Write(Major);
      writer.Write(Minor);
      writer.Write(Build);
      writer.Write(Private);
    }

    /// <summary>
    /// Reads the fields in the same order that WriteBinary writes them; changing either order
    /// breaks round-tripping. A stream with fewer than 8 remaining bytes makes the reader throw.
    /// </summary>
    public static SafetyConfigVersion Read(BinaryReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      var version = new SafetyConfigVersion();
      version.Major = reader.ReadUInt16();
      version.Minor = reader.ReadUInt16();
      version.Build = reader.ReadUInt16();
      version.Private = reader.ReadUInt16();
      return version;
    }

    public override string ToString()
    {
      return String.Format("{0}.{1}.{2}.{3}", Major, Minor, Build, Private);
    }
  }
}
