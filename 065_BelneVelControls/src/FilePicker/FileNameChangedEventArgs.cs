/*
 * Event data that carries a file name from before and after a change, as raised by
 * OpenFilePicker's FileNameChanged event.
 */
using System;

namespace BelneVel.Controls.FilePicker
{
    public class FileNameChangedEventArgs : EventArgs
    {
        public FileNameChangedEventArgs(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }

        public string NewName { get; }
        public string OldName { get; }
    }
}
