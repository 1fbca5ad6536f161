using System.Collections.Generic;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    /// <summary>
    /// Interface for file manipulation log parser.
    /// </summary>
    public interface ILogFileParser
    {
        /// <summary>
        /// Determines if the given file manipulation log contains critical errors.
        /// </summary>
        /// <param name="logFilePath">The path to the log file.</param>
        /// <param name="logStartLine"> The line to start log from.</param>
        /// <returns>True, if critical errors are found, else false.</returns>
        bool HasLogFileErrors(string logFilePath, ref int logStartLine);

        /// <summary>
        /// Gets all warnings for the given log file.
        /// </summary>
        /// <param name="logFilePath">The log file path to check.</param>
        /// <param name="logStartLine">The line to start logging from.</param>
        /// <returns>All warnings for the given log file.</returns>
        IEnumerable<string> GetWarnings(string logFilePath, int logStartLine);
    }
}
