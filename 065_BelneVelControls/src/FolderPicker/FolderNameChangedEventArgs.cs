/*
 * Carries the old and new values of a folder name; both are set in the constructor and are
 * read-only afterwards.
 */
using System;

namespace BelneVel.Controls.FolderPicker
{
  public class FolderNameChangedEventArgs : EventArgs
  {
    public FolderNameChangedEventArgs(string oldName, string newName)
    {
      OldName = oldName;
      NewName = newName;
    }

    public string NewName { get; }
    public string OldName { get; }
  }
}
