/*
 * Bit flags choosing which merge entries to show. All combines None, Change, Add and Delete, while
 * Nothing has no bits set.
 */
using System;

namespace BelneVel.EditorsAdapter.Common.FileImport
{
  [Flags]
  internal enum VisibilityFlags
  {
    Nothing = 0x00000000,
    None = 0x00000001,
    Change = 0x00000002,
    Add = 0x00000004,
    Delete = 0x00000008,
    All = 0x0000000F
  }
}
