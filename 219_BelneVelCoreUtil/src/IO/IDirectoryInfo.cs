namespace BelneVel.CoreUtil.IO
{
    public interface IDirectoryInfo
    {
        bool Exists { get; }

        string FullName { get; }

        string Name { get; }

        void Create();

        void Delete(bool recursive);

        void MoveTo(string destinationDirectoryName);

        IDirectoryInfo[] GetDirectories();

        IDirectoryInfo[] GetDirectories(string searchPattern);

        /// <summary>
        /// Reads the directory's state from the file system again.
        /// </summary>
        void Refresh();

        IFileInfo[] GetFiles();

        IFileInfo[] GetFiles(string searchPattern);

        /// <summary>
        /// Gets the parent directory (null for a root).
        /// </summary>
        IDirectoryInfo Parent { get; }

        /// <summary>
        /// Enumerates the files matching <paramref name="searchPattern"/>, in this directory only or in its subdirectories too.
        /// </summary>
        System.Collections.Generic.IEnumerable<IFileInfo> EnumerateFiles(string searchPattern, System.IO.SearchOption searchOption);

        /// <summary>
        /// Enumerates all files of this directory (not of its subdirectories).
        /// </summary>
        System.Collections.Generic.IEnumerable<IFileInfo> EnumerateFiles();
    }
}
