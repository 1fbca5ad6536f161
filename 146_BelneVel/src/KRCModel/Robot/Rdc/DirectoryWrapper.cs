using System.IO;

namespace BelneVel.KRCModel.Robot.Rdc
{
    /// <summary>
    /// Default implementation wrapper for System.IO.Directory.
    /// </summary>
    public class DirectoryWrapper:IDirectoryWrapper
    {
        #region Members
        /// <summary>Unwrapps System.IO.Directory.CreateDirectory</summary>
        /// <param name="path">Path of the directory to be created.</param>
        /// <returns>Directory infomation</returns>
        public DirectoryInfo CreateDirectory(string path)
        {
            // Passes straight through to Directory.CreateDirectory, so an existing directory is
            // not an error and its DirectoryInfo is returned.
            return Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Unwrapps System.IO.Directory.Exists
        /// </summary>
        /// <param name="path">path of directory</param>
        /// <returns>true if directory exists</returns>
        public bool Exists(string path)
        {
            // Returns false instead of throwing for a null, empty or malformed path and when the
            // caller lacks permission, so false does not prove the directory is absent.
            return Directory.Exists(path);
        }

        /// <summary>
        /// Unwrapps System.IO.Directory.GetFile
        /// </summary>
        /// <param name="path">The relative or absolute path to the directory to search. This string is not case-sensitive.</param>
        /// <param name="searchPattern">The search string to match against the names of files in path. The parameter cannot end in two periods ("..") nor can it contain two periods ("..") followed by DirectorySeparatorChar or AltDirectorySeparatorChar, nor can it contain any of the characters in InvalidPathChars.</param>
        /// <param name="searchOption">One of the SearchOption values that specifies whether the search operation should include only the current directory or should include all subdirectories.</param>
        /// <returns>An array of the full names (including paths) for the files in the specified directory that match the specified search pattern, or an empty array if no files are found.</returns>
        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            // SearchOption.AllDirectories walks every subdirectory, and an inaccessible folder
            // anywhere below aborts the whole call with an exception.
            return Directory.GetFiles(path, searchPattern, searchOption);
        }

        /// <summary>
        /// Returns the names of files (including their paths) that match the specified search pattern in the specified directory.
        /// </summary>
        /// <param name="path">The directory to search.</param><exception cref="T:System.ArgumentException"><paramref name="path"/> is a zero-length string, contains only white space, or contains one or more of the invalid characters defined in <see cref="F:System.IO.Path.InvalidPathChars"/>.</exception><exception cref="T:System.ArgumentNullException"><paramref name="path"/> is null.</exception><exception cref="T:System.IO.PathTooLongException">The specified path is too long.</exception><exception cref="T:System.IO.DirectoryNotFoundException">The specified path is invalid.</exception><exception cref="T:System.IO.IOException">The directory path is a network path.</exception><exception cref="T:System.Security.SecurityException">The caller does not have the required permissions.</exception><exception cref="T:System.UnauthorizedAccessException">The caller does not have the required permissions.</exception>
        public string[] GetFiles(string path)
        {
            // Same as the pattern overload with "*" on the top directory only; an empty directory
            // gives an empty array, never null.
            return Directory.GetFiles(path);
        }

        /// <summary>
        /// Returns the names of files (including their paths) in the specified directory.
        /// </summary>
        /// <returns>
        /// An array of the full names (including paths) of the files in the specified directory, or an empty array if no files are found.
        /// </returns>
        /// <param name="searchPattern">The search string to match against the names of files in path. This parameter can contain a combination of valid literal path and wildcard (<see cref="T:System.Char"/> and <see cref="T:System.IO.SearchOption"/>) characters (see Remarks), but it doesn't support regular expressions.
        ///                 </param><param name="path">The relative or absolute path to the directory to search. This string is not case-sensitive.
        ///                 </param><exception cref="T:System.ArgumentNullException"><paramref name="path"/> is null.-or-<paramref name="searchPattern"/> is null.
        ///                 </exception><exception cref="T:System.ArgumentException"><paramref name="path"/> is a zero-length string, contains only white space, or contains one or more of the invalid characters defined in <see cref="F:System.IO.Path.InvalidPathChars"/>.-or-<paramref name="searchPattern"/> is a zero-length string, contains only white space, or contains one or more of the invalid characters defined in <see cref="F:System.IO.Path.InvalidPathChars"/>.
        ///                 </exception><exception cref="T:System.IO.DirectoryNotFoundException">The path encapsulated in the <see cref="T:System.IO.DirectoryInfo"/> object is invalid, such as being on an unmapped drive.
        ///                 </exception><exception cref="T:System.IO.PathTooLongException">The specified path, file name, or both exceed the system-defined maximum length. For example, for paths on Windows-based platforms, paths must be less than 248 characters and file names must be less than 260 characters.
        ///                 </exception><exception cref="T:System.ArgumentOutOfRangeException"><paramref name="searchOption"/> is not a valid <see cref="T:System.IO.SearchOption"/> value.
        ///                 </exception><exception cref="T:System.IO.IOException">The directory path encapsulated in the <see cref="T:System.IO.DirectoryInfo"/> object is a network path.
        ///                 </exception><exception cref="T:System.Security.SecurityException">The caller does not have the required permissions.
        ///                 </exception><exception cref="T:System.UnauthorizedAccessException">The caller does not have the required permissions.
        ///                 </exception>
        public string[] GetFiles(string path, string searchPattern)
        {
            // Searches the top directory only, and Windows also matches short 8.3 names, so
            // "*.src" can match longer extensions that start with "src".
            return Directory.GetFiles(path, searchPattern);
        }

        #endregion
    }
}
