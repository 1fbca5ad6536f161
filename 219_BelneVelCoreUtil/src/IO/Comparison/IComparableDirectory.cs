namespace BelneVel.CoreUtil.IO.Comparison
{
    using System.Collections.Generic;

    /// <summary>
    /// A snapshot of a directory's contents that can be stored and compared with another snapshot: its name
    /// and, for each file, the path relative to the directory with a hash of the file's contents.
    /// </summary>
    public interface IComparableDirectory
    {
        /// <summary>
        /// Gets the name of the snapshot (e.g. the library it describes).
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the content hash of each file by its relative path (backslashes, as stored).
        /// </summary>
        IDictionary<string, string> Files { get; }
    }
}
