/*
 * Carries the file path before and after a change, as immutable values set once in the
 * constructor.
 */
using System;

namespace BelneVel.Editors.Krl.Events
{
    public class FilePathChangedEventArgs : EventArgs
    {
        public FilePathChangedEventArgs(string oldFilePath, string newFilePath)
        {
            this.OldFilePath = oldFilePath;
            this.NewFilePath = newFilePath;
        }

        public string OldFilePath { get; private set; }

        public string NewFilePath { get; private set; }
    }
}
