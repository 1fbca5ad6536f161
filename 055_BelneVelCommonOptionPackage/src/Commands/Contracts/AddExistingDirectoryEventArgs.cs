using System.ComponentModel;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    /// <summary>
    /// Provides an extended EventArgs as CancelEventArgs
    /// for use with <see cref="AddExistingDirectoryCommand"/>
    /// </summary>
    public class AddExistingDirectoryEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Constructor for AddExistingDirectoryEventArgs
        /// </summary>
        /// <param name="directoryName">Existing directory on filesystem</param>
        /// <param name="elementName">Name under which tree element should be displayed</param>
        public AddExistingDirectoryEventArgs(string directoryName, string elementName)
        {
            // Both values are set only here; handlers can read them but can only change Cancel.
            DirectoryName = directoryName;
            ElementName = elementName;
        }

        /// <summary>
        /// Existing directory on file system
        /// </summary>
        public string DirectoryName { get; private set; }

        /// <summary>
        /// Name under which tree element should be displayed
        /// </summary>
        public string ElementName { get; private set; }
    }
}
