namespace LanviTix.Programming.Messages
{
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Programs;
    
    /// <summary>
    /// Represents a request to the active program tree to initiate the rename mode for the specified directory.
    /// </summary>
    public class DirectoryRenameRequestMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryRenameRequestMessage"/> class.
        /// </summary>
        /// <param name="directory">The directory to rename.</param>
        public DirectoryRenameRequestMessage(IManagedDirectory directory)
        {
            // IsHandled starts as false. A receiver sets it to report that it entered rename mode
            // for the directory.
            this.Directory = directory;
        }

        /// <summary>
        /// Gets the directory to rename.
        /// </summary>
        public IManagedDirectory Directory { get; }

        /// <summary>
        /// Gets or sets a <see langword="true"/> if the message was handled, otherwise <see langword="false"/>.
        /// </summary>
        public bool IsHandled { get; set; }
    }

    /// <summary>
    /// Represents a request to the active program tree to initiate the rename mode for the specified program.
    /// </summary>
    public class ProgramRenameRequestMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramRenameRequestMessage"/> class.
        /// </summary>
        /// <param name="program">The program to rename.</param>
        public ProgramRenameRequestMessage(IManagedProgram program)
        {
            // IsHandled starts as false. A receiver sets it to report that it entered rename mode
            // for the program.
            this.Program = program;
        }

        /// <summary>
        /// Gets the program to rename.
        /// </summary>
        public IManagedProgram Program { get; }

        /// <summary>
        /// Gets or sets a <see langword="true"/> if the message was handled, otherwise <see langword="false"/>.
        /// </summary>
        public bool IsHandled { get; set; }
    }
}
