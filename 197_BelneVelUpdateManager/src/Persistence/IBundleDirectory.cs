using BelneVel.CoreUtil.IO;

namespace BelneVel.UpdateManager.Persistence
{
    /// <summary>
    /// The folder that holds bundle files.
    /// </summary>
    public interface IBundleDirectory : IDirectoryInfo
    {
        /// <summary>
        /// Gets an existing bundle file.
        /// </summary>
        /// <param name="name">Name of the bundle file.</param>
        IFileInfo GetBundleFile(string name);
    }
}
