using System;
using System.IO;

namespace DraneZa.Logger
{
    /// <summary>
    ///     Logger with file destination
    /// </summary>
    public class FileLogger : AbstractLogger, IDisposable
    {
        #region Fields

        private readonly string _mFilename;
        private readonly bool _mKeepFileOpen;
        private readonly object _mLock = new object();
        private TextWriter _mStreamWriter;

        #endregion

        #region 'Structors

        /// <summary>
        ///     Create a file logger
        /// </summary>
        /// <param name="filename">File to log to</param>
        /// <param name="keepFileOpen">Keep file open between log entries? Default = true</param>
        /// <param name="maxFileSize">Maximal size of the file in bytes. 0 = no size limit.</param>
        public FileLogger(string filename, bool keepFileOpen = true, long maxFileSize = 0)
        {
            _mKeepFileOpen = keepFileOpen;
            _mFilename = filename;
            // Truncation runs only here at construction, and a limit of 0 or less disables it.
            if (maxFileSize > 0 && File.Exists(filename))
            {
                CheckForTruncation(maxFileSize);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        ///     Dispose of this instance of the FileLogger
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Dispose base-class part of the FileLogger
        /// </summary>
        /// <param name="disposing">true if disposing, false if being finalized</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            InternalClose();
        }

        #endregion

        #region AbstractLogger Overrides

        /// <summary>
        ///     Log a message!
        /// </summary>
        /// <param name="logEntry"></param>
        public override void LogMsg(LogEntry logEntry)
        {
            if (InternalError.AssertArgument(logEntry != null)) return;
            // only log messages we need to, all errors if we end up here...
            if (logEntry.LogLevel != LogLevel.LogException
                && !ProcessMessage(logEntry.LogLevel))
            {
                // Exceptions bypass the ProcessMessage filter and are always written.
                return;
            }
            lock (_mLock)
            {
                // The writer opens lazily. If opening fails, the entry is dropped without notice.
                if (_mStreamWriter == null && !InternalOpen())
                {
                    return;
                }
                // NOTE: LogEntry has complicated ToString(), do not call it multiple times!!
                string entry = logEntry.ToString();
                _mStreamWriter.WriteLine(entry);
                // Flush so each entry reaches the file even while it stays open.
                _mStreamWriter.Flush();
                if (!_mKeepFileOpen)
                    InternalClose();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        ///     Open the file to be ready to log to
        /// </summary>
        public bool Open()
        {
            lock (_mLock)
                return InternalOpen();
        }

        /// <summary>
        ///     Close the file
        /// </summary>
        public void Close()
        {
            lock (_mLock)
                InternalClose();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Open the file to be ready to log to
        /// </summary>
        private bool InternalOpen()
        {
            try
            {
                // Opens in append mode, keeping existing entries.
                _mStreamWriter = new StreamWriter(_mFilename, true);
            }
            catch (Exception)
            {
                // Any open failure is swallowed and reported only through the return value.
                return false;
            }
            return true;
        }

        /// <summary>
        ///     Actually close
        /// </summary>
        private void InternalClose()
        {
            if (_mStreamWriter != null)
                _mStreamWriter.Close();
            // Cleared so the next LogMsg reopens the file.
            _mStreamWriter = null;
        }

        /// <summary>
        ///     Truncates file to its last 90% of maxfilesize if it's bigger than maxfilesize
        /// </summary>
        private void CheckForTruncation(long maxfilesize)
        {
            var oldloginfo = new FileInfo(_mFilename);
            if (oldloginfo.Length <= maxfilesize)
                return;
            // Save the part we want to keep in a memory stream, it shouldn't take too much resources
            var memstream = new MemoryStream();
            // Disposing this writer flushes it into memstream before ToArray below, and ToArray
            // still works after the stream is closed.
            using (var destreader = new StreamWriter(memstream))
            {
                using (var file = new StreamReader(File.OpenRead(_mFilename))) 
                {
                    const double KEEP = 0.10d;
                    // Keeps the last 90% of the limit. With maxfilesize 1000, keepSize is 1000 -
                    // 100 = 900, so reading starts 900 bytes before the end.
                    long keepSize = maxfilesize - (long)(maxfilesize / 100d * (KEEP * 100d));
                    // Seek.
                    file.BaseStream.Seek(oldloginfo.Length - keepSize, SeekOrigin.Begin);
                    string line;
                    bool firstLine = true;
                    // since we can't know where in the file we are, skip the first line...
                    while ((line = file.ReadLine()) != null)
                    {
                        // The seek usually lands mid-line, so the first partial line is dropped.
                        // When it lands exactly on a line start, a whole line is lost instead.
                        if (firstLine)
                        {
                            firstLine = false;
                            continue;
                        }
                        destreader.WriteLine(line);
                    }
                }
            }
            // Save all to the file. FileMode would leave the first half of the original file intact.
            File.WriteAllBytes(_mFilename, memstream.ToArray());
        }
        
        #endregion
    }
}
