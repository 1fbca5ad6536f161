using System;

namespace BelneVel.Editors.Common
{
    /// <summary>
    /// Names the editor an environment event is about.
    /// </summary>
    public class EditorEventArgs : EventArgs
    {
        public EditorEventArgs(LandaliaTextEditor editor)
        {
            this.Editor = editor;
        }

        public LandaliaTextEditor Editor { get; }
    }
}
