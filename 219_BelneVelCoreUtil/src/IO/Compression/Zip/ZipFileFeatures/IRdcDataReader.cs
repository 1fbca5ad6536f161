namespace BelneVel.CoreUtil.IO.Compression.Zip.ZipFileFeatures
{
    using System.Collections.Generic;

    /// <summary>
    /// Reads the data of a robot's RDC (resolver digital converter) memory saved as an .rdc file
    /// (a zip archive of the RDC's files).
    /// </summary>
    public interface IRdcDataReader
    {
        /// <summary>
        /// Whether an .rdc file has been read.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// The names of the files held in the .rdc file read.
        /// </summary>
        IEnumerable<string> FileNames { get; }

        /// <summary>
        /// Reads the .rdc file <paramref name="rdcFilePath"/>; an unreadable file leaves the reader
        /// uninitialized and is logged.
        /// </summary>
        void Initialize(string rdcFilePath);

        /// <summary>
        /// The text of the file <paramref name="fileName"/> of the .rdc file read, or null when it
        /// holds no such file.
        /// </summary>
        string GetFileContent(string fileName);
    }
}
