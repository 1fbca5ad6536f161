using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DeploymentPackage.Logging
{
    /// <summary>
    /// Reads back messages of chosen categories from the log files written by
    /// OptionInstallationLogger.
    /// </summary>
    public class OptionInstallationLogParser : IOptionInstallationLoggerParser
    {
        /// <summary>
        /// Mirrors the line layout written by OptionInstallationLogger.Log. The greedy groups split
        /// on the last matching tab and bracket sequence, so a message that itself contains "]\t["
        /// can shift the groups.
        /// </summary>
        private static readonly Regex LineRegex = new Regex("^(?<DateTime>.*)\\t\\[(?<Category>.*)\\]\\t\\[(?<OptionNameVersion>.*)\\]\\t(?<Message>.*)$");

        private readonly string krcLogFileDirectory;

        public OptionInstallationLogParser()
            : this(@"C:\KRC\Roboter\Log")
        {
        }

        /// <summary>
        /// Has to point at the directory the logger wrote to, otherwise the file derived from the
        /// option is not found.
        /// </summary>
        internal OptionInstallationLogParser(string krcLogFileDirectory)
        {
            this.krcLogFileDirectory = krcLogFileDirectory;
        }

        /// <summary>
        /// Gets all log entries of the given category started from the specific package
        /// </summary>
        /// <param name="optionData"></param>
        /// <param name="type">Namespace specific type of the used package</param>
        /// <param name="categoriesToParse">Categories of log entries to return</param>
        /// <returns>An IEnumerable of all log entries of the given category</returns>
        public IEnumerable<string> Parse(OptionData optionData, OptionPackage.InstallationAction type, IEnumerable<LoggingCategory> categoriesToParse)
        {
            string logFileName = LogFileNameCreator.GetLogFileName(optionData, type);
            return Parse(categoriesToParse, logFileName);
        }

        /// <summary>
        /// Gets all log entries of the given category started from the specific package
        /// </summary>
        /// <param name="optionName"></param>
        /// <param name="optionVersion"></param>
        /// <param name="type">Namespace specific type of the used package</param>
        /// <param name="categoriesToParse">Categories of log entries to return</param>
        /// <returns>An IEnumerable of all log entries of the given category</returns>
        public IEnumerable<string> Parse(string optionName, Version optionVersion, OptionPackage.InstallationAction type, IEnumerable<LoggingCategory> categoriesToParse)
        {
            string logFileName = LogFileNameCreator.GetLogFileName(optionName, optionVersion, type);
            return Parse(categoriesToParse, logFileName);
        }

        /// <summary>
        /// Gets all log entries of the given category started from the specific package
        /// </summary>
        /// <param name="optionDescription"></param>
        /// <param name="type">Namespace specific type of the used package</param>
        /// <param name="categoriesToParse">Categories of log entries to return</param>
        /// <returns>An IEnumerable of all log entries of the given category</returns>
        public IEnumerable<string> Parse(IOptionDescription optionDescription, OptionPackage.InstallationAction type, IEnumerable<LoggingCategory> categoriesToParse)
        {
            string logFileName = LogFileNameCreator.GetLogFileName(optionDescription, type);
            return Parse(categoriesToParse, logFileName);
        }

        internal static bool TryParseLine(string line, IEnumerable<LoggingCategory> categoriesToParse, out string message)
        {
            Match match = LineRegex.Match(line);
            // Set before the match check, so message is null whenever the line does not parse.
            message = null;
            if (!match.Success)
            {
                return false;
            }

            string messageCategory = match.Groups["Category"].Value;
            message = match.Groups["Message"].Value;
            // The category is compared with the enum name ignoring case, for example "Warning"
            // against LoggingCategory.Warning. An empty category list matches nothing.
            if (!categoriesToParse.Any(category => category.ToString().Equals(messageCategory, StringComparison.InvariantCultureIgnoreCase)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lazy: the file is opened only when enumeration starts and stays open until enumeration
        /// ends. A missing file throws at that point, not when Parse is called.
        /// </summary>
        private IEnumerable<string> Parse(IEnumerable<LoggingCategory> categoriesToParse, string logFileName)
        {
            using (StreamReader logFileStream = new StreamReader(Path.Combine(this.krcLogFileDirectory, logFileName)))
            {
                // Lines not produced by the logger, such as the exception lines with no bracketed
                // option name, are skipped silently.
                while (logFileStream.Peek() >= 0)
                {
                    if (TryParseLine(logFileStream.ReadLine(), categoriesToParse, out string message))
                    {
                        yield return message;
                    }
                }
            }
        }
    }
}
