/*
 * Tracks open editors: it opens, activates and finds them by path or frame, reports the active
 * editor and saves all. It raises events when the current editor or the debugged program changes.
 */
using System;
using System.Collections.Generic;

using BelneVel.Debugging;

namespace BelneVel.EditorsAdapter.Common.EditorHandling
{
  public interface IEditorManager
  {
    event EventHandler<EditorChangedEventArgs> CurrentEditorChanged;

    event EventHandler<DebuggerProgramChangedEventArgs> CurrentProgramChanged;

    IEditor ActiveEditor { get; }

    IEnumerable<IEditor> Editors { get; }

    IEditor Activate(string path);

    bool CanOpen(string path);

    IEditor GetEditor(Syritia.UIFramework.IEditorFrame2 frame);

    IEditor GetEditor(string path);

    IEditor Open(string path);

    void SaveAll();
  }
}
