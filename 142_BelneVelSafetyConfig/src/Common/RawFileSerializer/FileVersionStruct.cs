/*
 * Holds a four-part file version as four ushort fields, copied from an IFileVersion in its
 * constructor.
 */
namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
  using System;

  [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
  public struct FileVersionStruct
  {
    public ushort MajorVersionMajorPart;
    public ushort MajorVersionMinorPart;
    public ushort MinorVersionMajorPart;
    public ushort MinorVersionMinorPart;

    #region construction
    public FileVersionStruct(IFileVersion fileVersion)
    {
      if (fileVersion == null)
      {
        throw new ArgumentNullException("fileVersion");
      }

      this.MajorVersionMajorPart = (UInt16)fileVersion.FileMajorPart;
      this.MajorVersionMinorPart = (UInt16)fileVersion.FileMinorPart;
      this.MinorVersionMajorPart = (UInt16)fileVersion.FileBuildPart;
      this.MinorVersionMinorPart = (UInt16)fileVersion.FilePrivatePart;
    }
    #endregion
  }
}
