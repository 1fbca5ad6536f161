/*
 * Carries the data for a base rename: the base number, the model root path, the old and new names,
 * and a tool type.
 */
using System;

namespace BelneVel.Editors.Krl.Events
{
    public class BaseRenamedEventArgs : EventArgs
    {
        public int BaseNumber { get; set; }

        public string ModelRootPath { get; set; }

        public string NewName { get; set; }

        public string OldName { get; set; }

        public string ToolType { get; set; }
    }
}
