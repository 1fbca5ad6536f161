using System;

namespace LanviTix.Programming.Editor.Ui
{
    /// <summary>
    /// A class to communicate a rename event for program and directory
    /// </summary>
    public class ProgramExplorerRenameRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramExplorerRenameRequestEventArgs"/> class.
        /// </summary>
        /// <param name="directory">The renamed directory</param>
        public ProgramExplorerRenameRequestEventArgs(LanviTix.ProgrammingCore.Programs.IManagedDirectory directory)
        {
            // Only these two constructors set the object, so ObjectToRename is a directory or a
            // program, or null if null was passed.
            this.ObjectToRename = directory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramExplorerRenameRequestEventArgs"/> class.
        /// </summary>
        /// <param name="program">The renamed Program</param>
        public ProgramExplorerRenameRequestEventArgs(LanviTix.ProgrammingCore.Programs.IManagedProgram program)
        {
            this.ObjectToRename = program;
        }

        /// <summary>
        /// Gets the Object which must be renamed (either a <see cref="LanviTix.ProgrammingCore.Programs.IManagedDirectory"/> or a <see cref="LanviTix.ProgrammingCore.Programs.IManagedProgram"/>)
        /// </summary>
        public object ObjectToRename { get; }

        /// <summary>
        /// Gets or sets whether or not the event has been handled
        /// </summary>
        public bool IsHandled { get; set; }
    }
}
