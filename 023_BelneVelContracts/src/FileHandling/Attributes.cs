namespace BelneVel.Contracts.FileHandling
{
  using System;
  using System.Runtime.Serialization;


  /// <summary>
  /// Describes attributes or properties of files and directories.
  /// </summary>
  [Flags, DataContract(Namespace = "BelneVel.Contracts")]
  public enum Attributes
  {
    /// <summary>
    /// Bit values; 0x8 is unused, so Archive is 0x10 and Directory is 0x20.
    /// </summary>
    [EnumMember]
    None = 0x0,
    [EnumMember]
    ReadOnly = 0x1,
    [EnumMember]
    System = 0x2,
    [EnumMember]
    Hidden = 0x4,
    /// <summary>
    /// Values can be combined, for example a hidden read-only directory is 0x25.
    /// </summary>
    [EnumMember]
    Archive = 0x10,
    [EnumMember]
    Directory = 0x20
  }
}
