using System;

namespace BelneVel.WorkOnline.ViewModel
{
  /// <summary>
  /// Specifies what happend in case of modifications (e.g. a file is added to the Working Copy)
  /// </summary>
  [Flags]
  public enum ActionType
  {
    /// <summary>file (or directory) not changed</summary>
    None = 0,

    /// <summary>file content changed</summary>
    Changed = 0x00000001, 

    /// <summary>file renamed</summary>
    Renamed = 0x00000002,

    /// <summary>file added</summary>
    Added = 0x00000004,
 
    /// <summary>file deleted</summary>
    Deleted = 0x00000008,

    /// <summary>file moved</summary>
    Moved = 0x00000010,

    /// <summary>all actions</summary>
    AllActions = Changed | Renamed | Added | Deleted | Moved,

    /// <summary>this is a directory</summary>
    Directory = 0x00000020,

    /// <summary>this is a file</summary>
    File = 0x00000040,

    /// <summary>this is a file or directory</summary>
    FileSystemItemType = Directory | File
  }
}
