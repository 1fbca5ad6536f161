namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
  using System;
  using System.Runtime.InteropServices;


  /// <summary>
  /// The first structure in an file. This one is common for all file types.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
  public struct CommonFileHeaderStruct
  {
    /// <summary>
    /// The version of the file
    /// </summary>
    public uint Version { get; set; }

    /// <summary>
    /// The overall length of the file
    /// </summary>
    public uint TotalDatLen { get; set; }

    /// <summary>
    /// The checksum
    /// </summary>
    public uint Crc { get; set; }

    /// <summary>
    /// With Pack = 1 the fields lie back to back: three uints, then the long, for 20 bytes with no
    /// padding.
    /// </summary>
    public long Timestamp { get; set; }
  }
}
