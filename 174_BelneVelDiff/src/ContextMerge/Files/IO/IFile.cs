using System.IO;

namespace BelneVel.Diff.ContextMerge.Files.IO
{
    /// <summary>
    /// The interface for a file.
    /// </summary>
    public interface IFile
    {
        /// <summary>
        /// Gets the icon of the file.
        /// </summary>
        object Icon { get; }
        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets the fullname of the file.
        /// </summary>
        string FullName { get; }
        /// <summary>
        /// Gets a value indicating whether this instance is locked.
        /// </summary>
        bool IsLocked { get; }
        /// <summary>
        /// Gets the locked description.
        /// </summary>
        string LockedDescription { get; }
        /// <summary>
        /// Copies the file to another target.
        /// </summary>
        /// <param name="targetFile">The target file.</param>
        void CopyTo(IFile targetFile);
        /// <summary>
        /// Opens the file as readable stream.
        /// </summary>
        /// <returns>The readable stream.</returns>
        Stream OpenRead();
        /// <summary>
        /// Opens the file as writable stream.
        /// </summary>
        /// <returns>The writable stream.</returns>
        Stream OpenWrite();
        /// <summary>
        /// Removes the file.
        /// </summary>
        void Remove();
    }
}
