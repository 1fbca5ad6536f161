/*
 * Collects log entries from any thread into a blocking queue and writes them to a single UTF-8
 * file from one long-running task. Loggers created by GetLogger share this provider's level and
 * category filter and call Log, which only enqueues. WriteLogEntries is the only consumer, and it
 * formats each entry before writing it. Dispose completes the queue, waits for the consumer to
 * drain it, then closes the file.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Landalia.Logging;

namespace LanviTix.ApplicationCore.Logger
{
    public class DebugFileLoggerProvider : ILoggerProvider
    {
        /// <summary>
        /// Each entry records the calling thread's id when it is queued, because the consumer runs
        /// on its own thread.
        /// </summary>
        private readonly BlockingCollection<(LogLevel Level, string Category, int ThreadId, string Message)> logEntries;

        private readonly Task writerTask;

        public DebugFileLoggerProvider(string logFile, LogLevel logLevel, string filter, bool useRegex)
        {
            // With no path given, the file goes to the desktop as Debug-<process name>.log.
            this.LogFile = string.IsNullOrWhiteSpace(logFile)
                               ? Path.Combine(
                                   System.Environment.GetFolderPath(System.Environment.SpecialFolder
                                                                        .Desktop),
                                   "Debug-" + Process.GetCurrentProcess().ProcessName + ".log")
                               : logFile;
            this.LogLevel = logLevel;

            this.Filter = CreateFilter(filter, useRegex);

            // FileMode.Create empties any existing file, and FileShare.ReadWrite lets other
            // processes open it while it is being written.
            FileStream logFileStream =
                new FileStream(this.LogFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            this.Writer = new StreamWriter(logFileStream, Encoding.UTF8, 4096, false);

            logEntries = new BlockingCollection<(LogLevel Level, string Category, int ThreadId, string Message)>();
            // LongRunning asks the scheduler for a dedicated thread, since the consumer blocks for
            // the provider's whole lifetime.
            writerTask = new Task(WriteLogEntries, TaskCreationOptions.LongRunning);
            writerTask.Start();
        }

        /// <inheritdoc />
        public ILogger GetLogger(string categoryName)
        {
            return new DebugFileLogger(this, categoryName);
        }

        /// <inheritdoc />
        public ILogger GetLogger(System.Type type)
        {
            return new DebugFileLogger(this, type.FullName);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Completing the queue ends the consumer's loop. Waiting for the consumer lets queued
            // entries be written before the queue and writer are disposed.
            logEntries.CompleteAdding();
            writerTask.Wait();
            logEntries.Dispose();

            this.Writer.Dispose();
        }

        public StreamWriter Writer { get; }

        public string LogFile { get; }

        public Regex Filter { get; }

        public LogLevel LogLevel { get; }

        public bool MatchesFilter(string categoryName)
        {
            // A null filter, which comes from blank filter text, lets every category through.
            return this.Filter == null || this.Filter.IsMatch(categoryName);
        }

        public void Log(LogLevel level, string category, string message)
        {
            int managedThreadId = Thread.CurrentThread.ManagedThreadId;
            // Only enqueues; once Dispose has begun, Add throws instead of queuing.
            logEntries.Add((level, category, managedThreadId, message));
        }

        /// <summary>
        /// Builds an anchored regex from wildcard patterns separated by ';' or '|', where '*' and
        /// '?' are wildcards. For example, "A.*;B" becomes "^(?:A\..*|B)$".
        /// </summary>
        private static Regex CreateWildCardRegex(string filter)
        {
            StringBuilder stringBuilder = new StringBuilder("^(?:");
            string[] filters = filter.Split(new[] { ';', '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < filters.Length; i++)
            {
                string item = filters[i].Trim();
                // Escaping first keeps dots and other regex characters literal; then the escaped
                // "?" and "*" become "." and ".*".
                item = Regex.Escape(item).Replace("\\?", ".").Replace("\\*", ".*");
                stringBuilder.Append(item);
                if (i + 1 != filters.Length)
                {
                    stringBuilder.Append("|");
                }
            }

            stringBuilder.Append(")$");
            return new Regex(
                stringBuilder.ToString(),
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        private void WriteLogEntries()
        {
            // Blocks while the queue is empty and ends once the queue is completed and drained.
            foreach ((LogLevel Level, string Category, int ThreadId, string Message) in
                     logEntries.GetConsumingEnumerable())
            {
                // The timestamp is taken at write time, not when Log was called. The thread id is
                // padded to two digits and the level is cut to its first letter, so Information
                // becomes I.
                string formattedMessage =
                    $"{System.DateTime.Now:HH:mm:ss.fff} ({ThreadId:00}) [{FormatCategory(Category)}.{Level.ToString().Substring(0, 1)}]: {Message}";
                this.Writer.WriteLine(formattedMessage);
                // Flushing after each line keeps the file current for readers, at the cost of one
                // write per entry.
                this.Writer.Flush();
            }
        }

        private static string FormatCategory(string category)
        {
            // Categories of at most 20 characters are right-aligned to width 20. Longer ones keep
            // 9 leading and 9 trailing characters around "..", so a 26-character name also prints
            // as 20 characters.
            if (category.Length <= 20)
            {
                return category.PadLeft(20, ' ');
            }

            return category.Substring(0, 9) + ".." + category.Substring(category.Length - 9);
        }

        private static Regex? CreateFilter(string filter, bool useRegex)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return null;
            }

            // With useRegex the text is a case-insensitive, unanchored pattern, so it can match
            // anywhere in the category name.
            return useRegex
                       ? new Regex(filter, RegexOptions.IgnoreCase | RegexOptions.Compiled)
                       : CreateWildCardRegex(filter);
        }
    }
}
