/*
 * Reads a tool log file from a given line onward. A line whose second whitespace-separated token
 * starts with "!" is a warning, and one starting with "#" is an error. A missing file yields no
 * warnings and no error.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    
    public class LogFileParser : ILogFileParser
    {
        public IEnumerable<string> GetWarnings(string logFilePath, int logStartLine)
        {
            if (!File.Exists(logFilePath))
            {
                yield break;
            }

            var lines = File.ReadAllLines(logFilePath).Skip(logStartLine);
            foreach (var lineMessage in lines)
            {
                var parts = lineMessage.Split();
                logStartLine++;
                if (parts.Length > 1 && parts[1].StartsWith("!"))
                {
                    // For example, "12:00 !Disk low" splits into "12:00", "!Disk" and "low".
                    // Joining from the second token gives "!Disk low", and Substring(1) drops the
                    // marker, leaving "Disk low".
                    yield return string.Join(" ", parts.Skip(1).ToArray()).Substring(1);
                }
            }
        }

        /// <summary>
        /// The ref counter is advanced so that the next call scans only lines written since this
        /// one.
        /// </summary>
        public bool HasLogFileErrors(string logFilePath, ref int logStartLine)
        {
            if (!File.Exists(logFilePath))
            {
                return false;
            }

            var allLines = File.ReadAllLines(logFilePath);

            var lines = allLines.Skip(logStartLine);
            foreach (var lineMessage in lines)
            {
                // If no error is found, the counter advances once per line read, so it ends at the
                // file's line count.
                logStartLine++;
                var parts = lineMessage.Split();

                if (parts.Length > 1 && parts[1].StartsWith("#"))
                {
                    // Continue log parsing only from last recent line long as new file manipulation operation is executed.
                    logStartLine = allLines.Length;
                    return true;
                }
            }

            return false;
        }
    }
}
