namespace BelneVel.Contracts.FileHandling
{
  using System;


  /// <summary>
  /// Describes the information usedin a file info request.
  /// </summary>
  [Flags]
  public enum IncludeFlags
  {
    /// <summary>
    /// Not serialized; a plain flags enum of extra file information.
    /// </summary>
    None = 0x0,
    Md5Checksum = 0x1,
    KrlModuleInfo = 0x2,
    FileLength = 0x4,
    FileProperties = 0x8,
    /// <summary>
    /// Must stay the OR of all flags, 0xF.
    /// </summary>
    All = Md5Checksum | KrlModuleInfo | FileLength | FileProperties,
    CheckMd5 = Md5Checksum,
    Files = FileLength | FileProperties
  }
}
