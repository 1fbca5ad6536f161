using System;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>
    /// Contains event data of a RepositoryChanged event which occurs after a file has
    /// been renamed or moved in the repository.
    /// </summary>
    public class FileRenamedEventArgs : FileChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileRenamedEventArgs"/> class.
        /// </summary>
        /// <param name="file">The file which has been changed.</param>
        /// <param name="oldFullPath">The absolute path of the file before the change.</param>
        /// <param name="oldRepositoryPath">The repository path of the file before the change.</param>
        public FileRenamedEventArgs(IFile file, String oldFullPath, String oldRepositoryPath) : 
            base(file)
        {
            // Both old paths are stored as given, and null is not rejected; the new location comes
            // from File.
            OldFullPath = oldFullPath;
            OldRepositoryPath = oldRepositoryPath;
        }

        /// <summary>
        /// Gets the path of the file as it was before the change.
        /// </summary>
        public String OldFullPath
        {
            get; private set;
        }

        /// <summary>
        /// Gets the repository path of the file as it was before the change.
        /// </summary>
        public String OldRepositoryPath
        {
            get; private set;
        }

    }
}
