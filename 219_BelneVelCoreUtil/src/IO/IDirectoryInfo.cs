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
    }
}
