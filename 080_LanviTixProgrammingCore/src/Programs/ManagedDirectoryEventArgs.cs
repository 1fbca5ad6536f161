/*
 * Event data carrying the affected managed directory. ToString embeds the directory's own string
 * form.
 */
using System;

namespace LanviTix.ProgrammingCore.Programs
{
    public class ManagedDirectoryEventArgs : EventArgs
    {
        public ManagedDirectoryEventArgs(IManagedDirectory directory)
        {
            Directory = directory;
        }

        public IManagedDirectory Directory { get; }

        public override string ToString()
        {
            return $"Directory: {Directory}";
        }
    }
}
