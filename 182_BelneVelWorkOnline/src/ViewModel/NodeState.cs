using System;

namespace BelneVel.WorkOnline.ViewModel
{
  #region public enum NodeState
  /// <summary>
  /// Possible states of a working copy node (not yet committed changes).
  /// </summary>
  [Flags]
  public enum NodeState
  {
    /// <summary>
    /// Bits 0x01 to 0x10 match the same-named ActionType flags, so those states convert by value.
    /// </summary>
    None = 0, // no new state
    Initial = None, // not refreshed yet
    Changed = 0x00000001, // file changed
    Renamed = 0x00000002, // was renamed
    Added = 0x00000004, // new file or directory added
    Deleted = 0x00000008, // file or directory deleted
    Moved = 0x00000010, // file moved
    /// <summary>
    /// Unknown uses 0x20, which ActionType assigns to Directory, so this bit does not cast between
    /// the two enums.
    /// </summary>
    Unknown = 0x00000020, // state is unknown
    Unchanged = 0x00000040 // no change left
  }
  #endregion
}
