namespace BelneVel.SafetyConfig.CodeGeneration.CodeGenerationHelper
{
    using Syritia.Archive;

    /// <summary>
    /// This interface is required for implementing external file provider for safety config signature.
    /// </summary>
    public interface IExternalArchiveFile
    {
        /// <summary>
        /// Gets the file details <see cref="IArchiveFile"/> uniquely identified by name.
        /// </summary>
        /// <param name="fileName">Name of the file to be provided.<see cref="IArchiveFile"/></param>
        /// <returns>File Header enclosing the file details.</returns>
        IArchiveFile GetExternalFile(string fileName);

        /// <summary>
        /// Creates the filecontent using archive file object
        /// </summary>
        /// <param name="archiveFile">archive file</param>
        /// <param name="safeFileName">file name</param>
        /// <returns>File content</returns>
        FileContent SetFileHeader(IArchiveFile archiveFile, string safeFileName);
    }
}
