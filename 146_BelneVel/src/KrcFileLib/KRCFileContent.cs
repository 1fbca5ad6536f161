using System;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// An open edit session on a KRC file, held as an integer handle. It derives from
    /// MarshalByRefObject so it can be used by reference across application domains. Close, Dispose
    /// or the finalizer releases the handle once.
    /// </summary>
    public class KRCFileContent : MarshalByRefObject, IDisposable
    {
        private readonly EditModes editMode;

        private readonly string errorCodeKey;
        private readonly string errorCodeModule;
        private readonly string name;
        private readonly OpenModes openMode;
        protected bool disposed = false;
        /// <summary>
        /// A value of -1 means no open session. Every edit call checks it, and each close path
        /// resets it to -1 before closing, so a handle is never closed twice.
        /// </summary>
        private int handle = -1;
        /// <summary>
        /// This stays false unless Close(true) sets it, so Dispose and the finalizer close without
        /// saving by default.
        /// </summary>
        private bool saveChanges;

        public KRCFileContent(string fileName, OpenModes openMode)
            : this(fileName, openMode, EditModes.FullEdit)
        {
        }

        /// <summary>
        /// These are the default module and key used to translate the error when the file cannot be
        /// opened.
        /// </summary>
        public KRCFileContent(string fileName, OpenModes openMode, EditModes editMode)
            : this(fileName, openMode, editMode, "KrcFileLib", "FileIsOpened")
        {
        }

        public KRCFileContent(string fileName,
                              OpenModes openMode,
                              EditModes editMode,
                              string errorCodeModule,
                              string errorCodeKey)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            if (fileName == string.Empty)
                throw new ArgumentOutOfRangeException("filename", fileName, "fileName is empty!");
            // Absolute KRC paths point into the local mirror and are refused, so callers must pass
            // the KRC form of the name.
            if (SystemInfo.IsAbsoluteKRCPath(fileName))
                throw new ArgumentOutOfRangeException("filename", fileName, "Direct mirror file Access Not allowed!");

            this.name = fileName;
            this.openMode = openMode;
            this.editMode = editMode;
            this.errorCodeModule = errorCodeModule;
            this.errorCodeKey = errorCodeKey;

            // The file is opened last so every field Open reads is already assigned. If Open
            // throws, the handle stays -1 and the finalizer has nothing to close.
            OpenIntern();
        }

        ~KRCFileContent()
        {
            // When run by the finalizer, this still closes a handle that was left open, saving
            // only if saveChanges was set. A failed close has no caller to report to here.
            try
            {
                Dispose(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Synchronizes the KRC-mirror with all relevant file changes.
        /// </summary>
        public static IAsyncResult BeginRefreshAll(AsyncCallback callback, Object state)
        {
            return KRCAsyncFileCommands.BeginSynchronizeMirror(callback, state);
        }

        public static void EndRefreshAll(IAsyncResult asyncResult)
        {
            KRCAsyncFileCommands.EndSynchronizeMirror(asyncResult);
        }

        /// <summary>
        /// Synchronizes the KRC-mirror with all relevant file changes.
        /// </summary>
        public static void RefreshAll()
        {
            KRCSyncFileCommands.SynchronizeMirror();
        }

        /// <summary>
        /// Analyses all files on the KRC.
        /// </summary>
        public static void AnalyseAll()
        {
            KRCSyncFileCommands.AnalyseAll();
        }

        public IAsyncResult BeginClose(bool save, AsyncCallback callback, Object state)
        {
            CheckHandleAndDisposed();
            // The handle is cleared before the asynchronous close starts, so a later Dispose or
            // finalizer does not close it again. The save argument goes straight to the service
            // and saveChanges is not used. EndClose marks the object disposed.
            var tempHandle = handle;
            handle = -1;
            return KRCAsyncEditCommands.BeginClose(tempHandle, save, callback, state);
        }

        public void Close(bool save)
        {
            CheckHandleAndDisposed();
            // This must be set before Dispose, which reads it when closing the handle.
            saveChanges = save;
            Dispose();
        }

        /// <summary>
        /// Deletes the specified line.
        /// </summary>
        /// <param name="start">A 0-based index of the line to delete.</param>
        public void DeleteLines(int start)
        {
            DeleteLines(start, 1);
        }

        /// <summary>
        /// Deletes a number of lines starting at the specified line.
        /// </summary>
        /// <param name="start">A 0-based index of the first line to delete.</param>
        /// <param name="count">A number of lines to delete.</param>
        public void DeleteLines(int start, int count)
        {
            CheckHandleAndDisposed();
            KRCSyncEditCommands.DeleteLines(handle, start + 1, count);
        }

        public virtual void EndClose(IAsyncResult asyncResult)
        {
            KRCAsyncEditCommands.EndClose(asyncResult);
            Dispose();
        }

        /// <summary>
        /// Gets all lines of the file starting with the first line.
        /// </summary>
        public string[] GetLines()
        {
            // A count of -1 asks for every line from start to the end of the file.
            return GetLines(0, -1);
        }

        public string[] GetLines(int start)
        {
            return GetLines(start, -1);
        }

        public string[] GetLines(int start, int count)
        {
            CheckHandleAndDisposed();
            // Line numbers are shifted to 1-based here as well.
            return KRCSyncEditCommands.GetLines(handle, start + 1, count);
        }

        /// <summary>
        /// Inserts lines at a start line index of the file.
        /// </summary>
        /// <param name="start">A 0-based index of the first line to insert.</param>
        /// <param name="lines">An array of lines to insert.</param>
        public void InsertLines(int start, string[] lines)
        {
            CheckHandleAndDisposed();
            // The lines are inserted at 1-based position start + 1.
            KRCSyncEditCommands.InsertLines(handle, start + 1, lines);
        }

        /// <summary>
        /// Replaces a single line with new lines.
        /// </summary>
        /// <param name="start">A 0-based line index wich will be replaced.</param>
        /// <param name="lines">An array of lines to place at the start index.</param>
        public void ReplaceLines(int start, string[] lines)
        {
            ReplaceLines(start, 1, lines);
        }

        /// <summary>
        /// Replaces a number of lines starting at the specified line.
        /// </summary>
        /// <param name="start">A 0-based index of the first line to replace.</param>
        /// <param name="count">A number of lines to replace</param>
        /// <param name="lines">An array of lines to place at the start position.</param>
        public void ReplaceLines(int start, int count, string[] lines)
        {
            CheckHandleAndDisposed();
            // Line numbers are shifted to 1-based here as well, and count lines are replaced by
            // however many lines are given.
            KRCSyncEditCommands.ReplaceLines(handle, start + 1, count, lines);
        }

        public void Dispose()
        {
            if (disposed)
                return;
            // disposed is set only after Dispose(true) returns, so a throwing close leaves it
            // false. The handle is already -1 then, so a second call does not close again.
            Dispose(true);
            disposed = true;
        }

        protected void Dispose(bool disposing)
        {
            if (handle != -1)
            {
                // The handle is copied and cleared before closing, so a close that throws leaves
                // no handle behind for another attempt.
                var tempHandle = handle;
                handle = -1;
                KRCSyncEditCommands.Close(tempHandle, saveChanges);
            }
            if (disposing)
            {
                // The finalizer has nothing left to do once the handle is released here.
                GC.SuppressFinalize(this);
            }
        }

        private void CheckHandleAndDisposed()
        {
            // disposed is tested first, so a closed object reports "File is closed!" rather than
            // "Handle is invalid!".
            if (disposed)
                throw new ObjectDisposedException(String.Format("KrcFile {0}", name), "File is closed!");
            // This catches the state between BeginClose and EndClose, where the handle is gone but
            // the object is not yet disposed.
            if (handle == -1)
                throw new ObjectDisposedException(String.Format("KrcFile {0}", name), "Handle is invalid!");
        }

        private void OpenIntern()
        {
            handle = KRCSyncEditCommands.Open(name, openMode, editMode, errorCodeModule, errorCodeKey);
        }
    }
}
