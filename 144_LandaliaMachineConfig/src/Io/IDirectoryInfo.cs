using System.Collections.Generic;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// Navigation through Parent, GetDirectory and GetDirectories stays within this interface, so a
    /// tree can be walked without touching System.IO directly.
    /// </summary>
    public interface IDirectoryInfo
    {
        string FullName { get; }

        string Name { get; }

        bool Exists { get; }

        /// <summary>
        /// Returns the directory information of the directory immediately above this one.
        /// </summary>
        IDirectoryInfo Parent { get; }

        IEnumerable<IDirectoryInfo> GetDirectories();

        IDirectoryInfo GetDirectory(string name);

        IEnumerable<IFileInfo> GetFiles();

        IFileInfo GetFile(string name);
    }
}
