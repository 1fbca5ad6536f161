using System.Collections.Generic;

using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Provides access to file IO by a abstracted interface
    /// </summary>
    public interface IFileProvider
    {
        /// <summary>
        ///     Gets all file paths of given directory
        /// </summary>
        /// <param name="directoryPath">The directory which to search for all files</param>
        /// <returns>A list of all paths</returns>
        IEnumerable<string> GetAllFilePaths(string directoryPath);

        /// <summary>
        ///     Gets all file paths of given directory
        /// </summary>
        /// <param name="directoryPath">The directory which to search for all files</param>
        /// <param name="filesExpected">Whether to log an error for a non existant directory or not</param>
        /// <returns>A list of all paths</returns>
        IEnumerable<string> GetAllFilePaths(string directoryPath, bool filesExpected);
    }
}
