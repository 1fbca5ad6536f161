namespace BRAVIDOR.KRC.VW.Design.Logging
{
    using System;
    using System.IO;
    using System.Text;
    using BelneVel.Common.Tracing;

    /// <summary>
    ///     Provides functionality to support the implementation of logging capabilities.
    ///     Implements <see cref="ILogger"/>.
    /// </summary>
    public class Logger : ILogger
    {
        #region Constants and Fields

        private const string ErrorString = @"!!!!!! ERROR !!!!!!";
        private const string HeaderString = @"#####";
        private int indentLevel;
        private string indentString;

        private StringBuilder logEntries;
        private string logFile = string.Empty;

        private TextWriter writer;

        private string defaultIndent = "  ";

        // Own member to avoid cyclic dependency
        private PrettyTraceSource trace = TraceSourceFactory.GetSource("CodeGeneration");

        #endregion Constants and Fields

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="Logger"/> class.
        /// </summary>
        /// <param name="logDirectory">Path to the log file.</param>
        /// <param name="logFile">The file.</param>
        /// <param name="append">if set to <c>true</c> [append].</param>
        public Logger(string logDirectory, string logFile, bool append)
        {
            // All later writes append to this combined path. An empty path disables writing,
            // because Write only opens a writer when logFile is non-empty.
            this.logFile = Path.Combine(logDirectory, logFile);
            // With this default, every Add call pushes its entries to disk and closes the file
            // right away, so the file is not held open between calls.
            CloseAfterEachEntry = true;
            // When not appending, any existing file is deleted once here. A failed delete is only
            // traced, so old content may remain and new entries are appended after it.
            if (!append)
            {
                var logPath = Path.Combine(logDirectory, logFile);
                if (File.Exists(logPath))
                {
                    try
                    {
                        File.Delete(logPath);
                    }
                    catch (Exception ex)
                    {
                        trace.WriteException(ex, false);
                    }
                }
            }
        }

        /// <summary>
        ///     Uses the default directory as log directory.
        /// </summary>
        /// <param name="logFile">The file.</param>
        /// <param name="append">if set to <c>true</c> [append].</param>
        public Logger(string logFile, bool append)
            : this("C:\\KRC\\ROBOTER\\LOG", logFile, append)
        {
        }

        /// <summary>
        ///     Destructor - flushes the memory log.
        /// </summary>
        ~Logger()
        {
            // The finalizer writes any entries still buffered and then releases the writer, so
            // text added while CloseAfterEachEntry is false is not lost at collection.
            Write();
            Close();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        ///     Gets or sets a value indicating whether [close after each entry].
        ///     Writes the log file after every call and closes the file. If the file is NOT closed,
        ///     the file<br/>
        ///     might remain locked till process shut down.
        /// </summary>
        public bool CloseAfterEachEntry { get; set; }

        /// <summary>
        ///     Gets the indent level.
        /// </summary>
        public int IndentLevel
        {
            get => indentLevel;
            private set => indentLevel = value;
        }

        #endregion Public Properties

        #region Properties

        /// <summary>
        ///     Gets a time stamp used to mark log entries.
        /// </summary>
        private string DateTimeString => DateTime.Now.ToString(@"yyyy.MM.dd HH:mm:ss");

        /// <summary>
        ///     Gets the indent string.
        /// </summary>
        private string IndentString
        {
            get
            {
                if (indentString == null)
                {
                    indentString = string.Empty;
                }

                return indentString;
            }

            set => indentString = value;
        }

        /// <summary>
        ///     Gets the log entries.
        /// </summary>
        private StringBuilder LogEntries
        {
            get
            {
                if (logEntries == null)
                {
                    logEntries = new StringBuilder();
                }

                return logEntries;
            }
        }

        #endregion Properties

        #region Public Methods and Operators

        /// <summary>
        ///     Adds the specified error text as line to the log, for example ####Exception####. If called more than once the file
        ///     remains<br/>
        ///     locked till destructor is called (e.g. calling "FlashLog").
        ///     The error line is preceded by the current date/time.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="timeStamp">
        ///     The optional time stamp (if a message is written to disk<br/>
        ///     immediately).
        /// </param>
        public void AddError(string message, bool timeStamp = false)
        {
            // A message without any non-empty line gives an empty first line. Blank
            // lines and CR/LF pairs collapse, so "a\r\n\r\nb" gives the two lines "a" and "b".
            var lines = message.Split(
                new[] { '\n', '\r' },
                int.MaxValue,
                StringSplitOptions.RemoveEmptyEntries);
            // Only the first line gets the error banner and the optional time stamp. The following
            // lines are written as plain indented text.
            AddErrorLine(lines.Length > 0 ? lines[0] : string.Empty, timeStamp);
            for (var i = 1; i < lines.Length; i++)
            {
                AddTextLine(lines[i]);
            }

            if (CloseAfterEachEntry)
            {
                Write();
            }
        }

        /// <summary>
        ///     Adds the specified headline as line to the log.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="timeStamp">
        ///     The optional time stamp (if a message is written to disk<br/>
        ///     immediately).
        /// </param>
        public void AddHeadline(string text, bool timeStamp = false)
        {
            // The blank line is added before splitting. An empty text gives an empty headline.
            AddTextLine(" ", false); // Blank line for visibility
            var lines = text.Split(
                new[] { '\n', '\r' },
                int.MaxValue,
                StringSplitOptions.RemoveEmptyEntries);
            AddHeadlineString(lines.Length > 0 ? lines[0] : string.Empty, timeStamp);
            for (var i = 1; i < lines.Length; i++)
            {
                AddTextLine(lines[i]);
            }

            if (CloseAfterEachEntry)
            {
                Write();
            }
        }

        /// <summary>
        /// Adds the specified misc. text as line to the log. Multi-line messages are written properly,
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="timeStamp">The timestamp if the message is written IMMEDIATELY.</param>
        public void AddText(string message, bool timeStamp = false)
        {
            // A null or empty message is ignored without writing. A message made only of line
            // breaks is written as one empty line.
            if (!string.IsNullOrEmpty(message))
            {
                var lines = message.Split(
                    new[] { '\n', '\r' },
                    int.MaxValue,
                    StringSplitOptions.RemoveEmptyEntries);
                AddTextLine(lines.Length > 0 ? lines[0] : string.Empty, timeStamp);
                for (var i = 1; i < lines.Length; i++)
                {
                    AddTextLine(lines[i]);
                }

                if (CloseAfterEachEntry)
                {
                    Write();
                }
            }
        }

        /// <summary>
        /// Writes the logger contents to disk. Calling this frequently may cause archive latencies.
        /// </summary>
        public void FlashLog()
        {
            Write();
        }

        /// <summary>
        ///     Increases the indent level and adjusts the indent string.
        /// </summary>
        public void Indent()
        {
            IndentLevel++;
            SetIndentString();
        }

        /// <summary>
        /// Resets the <see cref="IndentLevel"/> to zero.
        /// </summary>
        public void ResetIndent()
        {
            IndentLevel = 0;
            SetIndentString();
        }

        /// <summary>
        ///     Decreases the indent level and adjusts the indent string.
        /// </summary>
        public void Unindent()
        {
            // No lower bound is enforced. A negative level makes SetIndentString produce an empty
            // indent until the level rises above zero again.
            IndentLevel--;
            SetIndentString();
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Adds an error message to the internal stringbuilder.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="timeStamp">The timestamp if the message is written IMMEDIATELY.</param>
        private void AddErrorLine(string message, bool timeStamp = false)
        {
            // Every entry starts with a space after the indent. At level 2 with the two-space
            // default, the prefix is five characters.
            LogEntries.AppendLine($"{IndentString} {ErrorString}");

            if (timeStamp)
            {
                LogEntries.AppendLine($"{IndentString} {DateTimeString}: {message}");
            }
            else
            {
                LogEntries.AppendLine($"{IndentString} {message}");
            }
        }

        /// <summary>
        /// Adds a headline to the internal stringbuilder.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="timeStamp">The timestamp if the message is written IMMEDIATELY.</param>
        private void AddHeadlineString(string text, bool timeStamp = false)
        {
            if (timeStamp)
            {
                LogEntries.AppendLine($"{IndentString} {DateTimeString}: {HeaderString} {text} {HeaderString}");
            }
            else
            {
                LogEntries.AppendLine($"{IndentString} {HeaderString} {text} {HeaderString}");
            }
        }

        /// <summary>
        /// Adds a  text line to the internal stringbuilder.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="timeStamp">The timestamp if the message is written IMMEDIATELY.</param>
        private void AddTextLine(string message, bool timeStamp = false)
        {
            if (timeStamp)
            {
                LogEntries.AppendLine($"{IndentString} {DateTimeString}: {message}");
            }
            else
            {
                LogEntries.AppendLine($"{IndentString} {message}");
            }
        }

        /// <summary>
        ///     Closes <see cref="TextWriter"/>  secured - does no harm if the writer is still open.
        /// </summary>
        private void Close()
        {
            if (writer != null)
            {
                writer.Flush();
                writer.Close();
                writer = null;
            }
        }

        /// <summary>
        /// Creates the directory (if possible) and writes this log entry.
        /// </summary>
        private void Init()
        {
            try
            {
                // Any previous writer is released first, so only one StreamWriter ever holds the
                // file.
                Close();
                PrepareFileWriting();
                // The writer opens in append mode, so each Write adds to the file instead of
                // replacing it. IO and access errors are caught here, and they leave writer null.
                writer = new StreamWriter(logFile, true);
            }
            catch (IOException ex)
            {
                trace.WriteException(ex, false);
                writer = null;
            }
            catch (UnauthorizedAccessException ex)
            {
                trace.WriteException(ex, false);
                writer = null;
            }
        }

        /// <summary>
        /// Makes a directory creation attempt, like if the log file resides in a yet unborn directory.
        /// </summary>
        private void PrepareFileWriting()
        {
            try
            {
                // Read-only flags are removed from the file and then the directory, so the append
                // open does not fail on them. Failures are only traced.
                if (File.Exists(logFile))
                {
                    var attributes = File.GetAttributes(logFile);
                    if ((File.GetAttributes(logFile) & FileAttributes.ReadOnly) > 0)
                    {
                        File.SetAttributes(logFile, attributes & ~FileAttributes.ReadOnly);
                    }
                }

                var logDirectory = Path.GetDirectoryName(logFile);
                if (!string.IsNullOrEmpty(logDirectory) && Directory.Exists(logDirectory))
                {
                    var directoryInfo = new DirectoryInfo(logDirectory);
                    var attributes = directoryInfo.Attributes;
                    if ((attributes & FileAttributes.ReadOnly) > 0)
                    {
                        File.SetAttributes(logDirectory, attributes & ~FileAttributes.ReadOnly);
                    }
                }

                if (!string.IsNullOrEmpty(logDirectory))
                {
                    // This creates missing parent directories and does nothing for existing ones.
                    Directory.CreateDirectory(logDirectory);
                }
            }
            catch (Exception ex)
            {
                trace.WriteException(ex, false);
            }
        }

        /// <summary>
        ///     Sets the indent string.
        /// </summary>
        private void SetIndentString()
        {
            // The indent is rebuilt from scratch, giving IndentLevel copies of the two-space
            // default.
            IndentString = string.Empty;
            for (var indent = 0; indent < IndentLevel; indent++)
            {
                IndentString += defaultIndent;
            }
        }

        /// <summary>
        /// Clears the cache or writes the entries into the log file (one time only call).
        /// </summary>
        private void Write()
        {
            // Nothing has been added since the last successful write, so no file is touched.
            if (logEntries == null)
            {
                return;
            }

            if (writer == null && !string.IsNullOrEmpty(logFile))
            {
                Init();
            }

            // If the file could not be opened, the buffer is kept and retried on the next Write.
            // It is cleared only after a successful write, then the file is closed again.
            if (writer != null)
            {
                writer.Write(LogEntries.ToString());
                logEntries = null;
                Close();
            }
        }

        #endregion Methods
    }
}
