using System;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>
    /// Contains event data of a RepositoryChanged event which occurs after a directory has
    /// been renamed or moved.
    /// </summary>
    public class DirectoryRenamedEventArgs : DirectoryChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryRenamedEventArgs"/> class.
        /// </summary>
        /// <param name="directory">The directory which has been changed.</param>
        /// <param name="oldFullPath">The absolute path of this directory before the change.</param>
        /// <param name="oldRepositoryPath">The repository path of this directory before the change.</param>
        public DirectoryRenamedEventArgs(
            IDirectory directory, 
            String oldFullPath, 
            String oldRepositoryPath)
            : base(directory)
        {
            // Both old paths are stored as given, and null is not rejected.
            OldFullPath = oldFullPath;
            OldRepositoryPath = oldRepositoryPath;
        }

        /// <summary>
        /// Gets the path of this directory as it was before the change.
        /// </summary>
        public String OldFullPath { get; private set; }

        /// <summary>
        /// Gets the repository path of this directory as it was before the change.
        /// </summary>
        public String OldRepositoryPath { get; private set; }
    }
}
