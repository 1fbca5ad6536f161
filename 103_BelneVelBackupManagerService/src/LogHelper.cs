namespace BelneVel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// The log of a backup or restore run: each line goes to the console (unless the run is
    /// silent) and to the run's log file, which on close is copied into the folders the run
    /// preferred (e.g. the new history folder) and moved to the custom or default log folder.
    /// </summary>
    public static class LogHelper
    {
        private const string CleanupMarker = "__Cleanup__";

        private static readonly object SyncRoot = new object();
        private static readonly List<string> PreferedLogPaths = new List<string>();
        private static StreamWriter writer;

        /// <summary>
        /// True in silent mode: the console then only gets the progress lines for the calling script.
        /// </summary>
        public static bool RemoveExistingListeners { get; set; }

        /// <summary>
        /// The full name of the open (or last closed) log file; null before CreateLog.
        /// </summary>
        public static string LogFilePath { get; private set; }

        /// <summary>
        /// Opens the log file <paramref name="logFileName"/> in <paramref name="path"/>.
        /// </summary>
        public static void CreateLog(string path, bool overwriteExistingFile, string logFileName)
        {
            lock (SyncRoot)
            {
                writer?.Dispose();
                PreferedLogPaths.Clear();
                Directory.CreateDirectory(path);
                LogFilePath = Path.Combine(path, logFileName);
                writer = new StreamWriter(LogFilePath, !overwriteExistingFile) { AutoFlush = true };
            }
        }

        /// <summary>
        /// Adds a folder that gets a copy of the log on close.
        /// </summary>
        public static void AddPreferedLogPath(string path)
        {
            lock (SyncRoot)
            {
                PreferedLogPaths.Add(path);
            }
        }

        /// <summary>
        /// Closes the log file, copies it into the prefered folders and moves it into
        /// <paramref name="customLogPath"/>, else <paramref name="defaultLogPath"/>; without either
        /// it stays where it was created.
        /// </summary>
        public static void CloseLog(string customLogPath, string defaultLogPath)
        {
            lock (SyncRoot)
            {
                if (writer == null)
                {
                    return;
                }

                writer.Dispose();
                writer = null;

                foreach (var preferedPath in PreferedLogPaths)
                {
                    // A cleanup-only run has no backup folder of its own.
                    if (preferedPath != CleanupMarker && Directory.Exists(preferedPath))
                    {
                        File.Copy(LogFilePath, Path.Combine(preferedPath, Path.GetFileName(LogFilePath)), true);
                    }
                }

                var targetPath = !string.IsNullOrWhiteSpace(customLogPath) ? customLogPath : defaultLogPath;
                if (!string.IsNullOrWhiteSpace(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                    var target = Path.Combine(targetPath, Path.GetFileName(LogFilePath));
                    File.Copy(LogFilePath, target, true);
                    File.Delete(LogFilePath);
                    LogFilePath = target;
                }
            }
        }

        public static void WriteError(string messageFormat, params object[] args)
        {
            Write(TraceEventType.Error, messageFormat, args);
        }

        public static void WriteError(Exception exception)
        {
            Write(TraceEventType.Error, "{0}", exception);
        }

        public static void WriteWarning(string messageFormat, params object[] args)
        {
            Write(TraceEventType.Warning, messageFormat, args);
        }

        public static void WriteInfo(string messageFormat, params object[] args)
        {
            Write(TraceEventType.Information, messageFormat, args);
        }

        public static void WriteVerbose(string messageFormat, params object[] args)
        {
            Write(TraceEventType.Verbose, messageFormat, args);
        }

        private static void Write(TraceEventType severity, string messageFormat, params object[] args)
        {
            // Messages already formatted by the caller (interpolated strings) may hold braces.
            var message = args == null || args.Length == 0
                ? messageFormat
                : string.Format(CultureInfo.InvariantCulture, messageFormat, args);
            var line = string.Format(CultureInfo.InvariantCulture, "{0:dd/MM/yyyy HH:mm:ss.ff} [{1}] {2}", DateTime.Now, severity, message);

            lock (SyncRoot)
            {
                writer?.WriteLine(line);
                if (!RemoveExistingListeners && severity != TraceEventType.Verbose)
                {
                    Console.WriteLine(line);
                }
            }

        }
    }
}
