using System.Collections.Generic;

namespace BelneVel.Diff.ContextMerge.Files.IO
{
    /// <summary>
    /// The interface for a directory.
    /// </summary>
    public interface IDirectory
    {
        /// <summary>
        /// Gets the Icon of the directory.
        /// </summary>
        object Icon { get; }
        /// <summary>
        /// Gets the Name of the directory.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets the FullName of the directory.
        /// </summary>
        string FullName { get; }
        /// <summary>
        /// Get all directorys in the folder of this directory.
        /// </summary>
        /// <returns>IEnumerable of IDirectory.</returns>
        IEnumerable<IDirectory> GetDirectories();
        /// <summary>
        /// Get all files in the folder of this directory.
        /// </summary>
        /// <returns>IEnumerable of IFile.</returns>
        IEnumerable<IFile> GetFiles();
        /// <summary>
        /// Creates a directory.
        /// </summary>
        /// <param name="name">The name of the directory.</param>
        /// <returns>The new directory.</returns>
        IDirectory CreateDirectory(string name);
        /// <summary>
        /// Creates a file.
        /// </summary>
        /// <param name="name">The name of the file.</param>
        /// <returns>The new file.</returns>
        IFile CreateFile(string name);
        /// <summary>
        /// Removes the directory.
        /// </summary>
        void Remove();
    }
}
