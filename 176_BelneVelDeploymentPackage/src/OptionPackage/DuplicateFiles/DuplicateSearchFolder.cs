namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles
{
    /// <summary>
    /// One folder to search for clashing files; IncludeSubFolders decides whether the search
    /// recurses below FolderPath.
    /// </summary>
    internal class DuplicateSearchFolder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateSearchFolder"/> class.
        /// </summary>
        /// <param name="folderPath">The folder path</param>
        /// <param name="includeSubFolders">if set to <c>true</c> [include sub folders]. Otherwise <c>false</c></param>
        internal DuplicateSearchFolder(string folderPath, bool includeSubFolders)
        {
            // Stored as given; a folder that does not exist is skipped by the search rather than
            // rejected here.
            FolderPath = folderPath;
            IncludeSubFolders = includeSubFolders;
        }

        #region properties

        /// <summary>
        /// Gets the folder path.
        /// </summary>
        /// <value>The folder path.</value>
        internal string FolderPath { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [include sub folders].
        /// </summary>
        /// <value><c>true</c> if [include sub folders]; otherwise, <c>false</c>.</value>
        internal bool IncludeSubFolders { get; private set; }

        #endregion
    }
}
