/*
 * Carries the data for a tool rename: the tool number, the model root path, the old and new names,
 * and a tool type.
 */
using System;

namespace BelneVel.Editors.Krl.Events
{
    public class ToolRenamedEventArgs : EventArgs
    {
        public string ModelRootPath { get; set; }

        public string NewName { get; set; }

        public string OldName { get; set; }

        public int ToolNumber { get; set; }

        public string ToolType { get;  set; }
    }
}
