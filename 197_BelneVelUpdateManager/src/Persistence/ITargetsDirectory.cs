using BelneVel.CoreUtil.IO;

namespace BelneVel.UpdateManager.Persistence
{
    /// <summary>
    /// The folder that holds the saved target lists.
    /// </summary>
    public interface ITargetsDirectory : IDirectoryInfo
    {
        /// <summary>
        /// Reads the folder's state from the file system again.
        /// </summary>
        void Refresh();
    }
}
