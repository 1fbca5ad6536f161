using System.IO;

namespace BelneVel.Diff.ContextMerge.Files.Comparer
{
    /// <summary>
    /// Compares two files
    /// </summary>
    public interface IFileComparer
    {
        /// <summary>
        /// Compares two files
        /// </summary>
        /// <param name="fileName1">First file name</param>
        /// <param name="stream1">First file stream</param>
        /// <param name="fileName2">Second file name</param>
        /// <param name="stream2">Second file stream</param>
        /// <returns>True if the files are equal otherwise false.</returns>
        bool AreEqual(string fileName1, Stream stream1, string fileName2, Stream stream2);

        /// <summary>
        /// Gets a <see cref="DiffBuilder"/> to describe all the differences between the two files.
        /// </summary>
        /// <param name="fileName1">First file name</param>
        /// <param name="stream1">First file stream</param>
        /// <param name="fileName2">Second file name</param>
        /// <param name="stream2">Second file stream</param>
        /// <returns>A <see cref="DiffBuilder"/> to describe all the differences between the two files</returns>
        DiffBuilder GetDifferences(string fileName1, Stream stream1, string fileName2, Stream stream2);
    }
}
