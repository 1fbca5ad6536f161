/*
 * Writes per-option installation log lines to files under a log directory, one file per name from
 * LogFileNameCreator. Open writers live in a static cache shared by every instance, so two loggers
 * for the same file name write through one StreamWriter. A constructor opens the file only when no
 * cache entry exists yet. Each Log call looks the writer up again, then writes and flushes a line
 * shaped "timestamp\t[category]\t[name Vx.y.z]\tmessage" and hands it to any additional log
 * actions. After CloseAllLogFileStreams, every existing instance throws LogFileClosedException on
 * Log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.DeploymentPackage.Logging
{
    public class OptionInstallationLogger : IOptionInstallationLogger
    {
        private readonly string logFileName;

        /// <summary>
        /// Static, so entries outlive individual loggers and are removed only by
        /// CloseAllLogFileStreams.
        /// </summary>
        private static readonly List<FileStreamOptionCache> FileStreamCaches = new List<FileStreamOptionCache>();

        private readonly List<Action<LoggingCategory, string>> additionalLogActions = new List<Action<LoggingCategory, string>>();

        internal OptionInstallationLogger(OptionData optionData, OptionPackage.InstallationAction type, bool appendToExisting = false) : this(@"C:\KRC\Roboter\Log", optionData, type, appendToExisting)
        {
        }

        internal OptionInstallationLogger(IOptionDescription optionDescription, OptionPackage.InstallationAction type, bool appendToExisting = false) : this(@"C:\KRC\Roboter\Log", optionDescription, type, appendToExisting)
        {
        }

        internal OptionInstallationLogger(string logFileDirectory, [NotNull] OptionData optionData, OptionPackage.InstallationAction type, bool appendToExisting = false)
        {
            if (optionData == null)
            {
                throw new ArgumentNullException(nameof(optionData));
            }

            logFileName = LogFileNameCreator.GetLogFileName(optionData, type);
            // If another logger already opened this file name (compared ignoring case), its
            // writer, append mode, option name and version are reused, and this instance's values
            // for them are ignored.
            if (FileStreamCaches.FirstOrDefault(cache => string.Equals(cache.LogFileName, logFileName, StringComparison.OrdinalIgnoreCase)) == null)
            {
                this.AddFileStreamCache(logFileDirectory, appendToExisting, optionData.Name, optionData.Version.ToSystemVersion());
            }
        }

        internal OptionInstallationLogger(string logFileDirectory, [NotNull] IOptionDescription optionDescription, OptionPackage.InstallationAction type, bool appendToExisting = false)
        {
            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }

            logFileName = LogFileNameCreator.GetLogFileName(optionDescription, type);
            if (FileStreamCaches.FirstOrDefault(cache => string.Equals(cache.LogFileName, logFileName, StringComparison.OrdinalIgnoreCase)) == null)
            {
                this.AddFileStreamCache(logFileDirectory, appendToExisting, optionDescription.Identifier, optionDescription.MinVersion);
            }
        }

        /// <summary>
        /// Formats the template with invariant culture (e.g. "copied {0} files" with 3 gives
        /// "copied 3 files"), then logs the result.
        /// </summary>
        public void Log(LoggingCategory category, string message, params object[] parameters)
        {
            this.Log(category, message.FormatInvariant(parameters));
        }

        internal static void CloseAllLogFileStreams()
        {
            // Takes the first entry repeatedly until the list is empty. Each entry is removed
            // after closing, so Log can no longer find it.
            while (FileStreamCaches.Any())
            {
                FileStreamOptionCache cache = FileStreamCaches.First();
                cache.FileStream.Close();
                cache.FileStream.Dispose();
                FileStreamCaches.Remove(cache);
            }
        }

        internal void SetAdditionalLogActions(List<Action<LoggingCategory, string>> actionsList)
        {
            // Copies the given actions into this logger's own list, so later changes to the
            // caller's list take effect only when this is called again.
            this.additionalLogActions.Clear();
            this.additionalLogActions.AddRange(actionsList);
        }

        private void AddFileStreamCache(string logFileDirectory, bool appendToExisting, string optionName, Version optionVersion)
        {
            // FileMode.Create truncates any existing file, while Append keeps its earlier content.
            FileStream stream = new FileStream(Path.Combine(logFileDirectory, this.logFileName), appendToExisting ? FileMode.Append : FileMode.Create);
            FileStreamCaches.Add(new FileStreamOptionCache { LogFileName = this.logFileName, FileStream = new StreamWriter(stream, Encoding.UTF8), OptionName = optionName, OptionVersion = optionVersion });
        }

        private void Log(LoggingCategory category, string message)
        {
            FileStreamOptionCache streamCache = FileStreamCaches.FirstOrDefault(cache => string.Equals(this.logFileName, cache.LogFileName, StringComparison.OrdinalIgnoreCase));
            if (streamCache == null)
            {
                // Reached when the shared entry was closed and removed, or was never opened.
                throw new LogFileClosedException(this.logFileName, category, message);
            }

            string dateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

            // The option prefix comes from the cache entry, i.e. from whichever logger first
            // opened the file.
            message = "[{0} V{1}]\t{2}".FormatInvariant(streamCache.OptionName, streamCache.OptionVersion.ToString(3), message);
            string logMessage = "{0}\t[{1}]\t{2}".FormatInvariant(dateTime, category, message);

            streamCache.FileStream.WriteLine(logMessage);
            // Flushes after every line so the entry reaches the file before the writer is closed.
            streamCache.FileStream.Flush();

            this.additionalLogActions.ForEach(a =>
            {
                try
                {
                    // Actions receive the option-prefixed message without timestamp or category. A
                    // throwing action is recorded as a warning line in the file and does not stop
                    // the remaining actions.
                    a.Invoke(category, message);
                }
                catch (Exception ex)
                {
                    streamCache.FileStream.WriteLine("{0}\t[{1}]\t{2}{3}", dateTime, LoggingCategory.Warning, "Exception was thrown during an additional logging step:", ex.Message);
                }
            });
        }

        private class FileStreamOptionCache
        {
            internal StreamWriter FileStream { get; set; }
            internal string LogFileName { get; set; }
            internal string OptionName { get; set; }
            internal Version OptionVersion { get; set; }
        }
    }
}
