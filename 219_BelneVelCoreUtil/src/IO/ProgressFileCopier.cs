/*
 * Copies a file through a StreamWithProgress wrapper and re-raises its progress events with the
 * copier as sender. Copy resets Success first, so the flag reflects only the latest call.
 */
namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.IO;

    /// <summary>
    /// Copies one file (overwriting the target) and reports the bytes copied so far; a failed or
    /// canceled copy leaves <see cref="Success"/> false.
    /// </summary>
    public class ProgressFileCopier
    {
        private readonly string sourceFilePath;

        private readonly string destinationFilePath;

        public ProgressFileCopier(string sourceFilePath, string destinationFilePath)
        {
            this.sourceFilePath = sourceFilePath;
            this.destinationFilePath = destinationFilePath;
        }

        public event EventHandler<StreamWithProgress.ProgressChangedEventArgs> ProgressChanged;

        public bool Success { get; private set; }

        public void Copy()
        {
            this.Success = false;
            try
            {
                // The target is created or truncated only after the source has opened, so a
                // missing source leaves the target untouched.
                using (var source = new StreamWithProgress(File.OpenRead(this.sourceFilePath)))
                using (var target = File.Create(this.destinationFilePath))
                {
                    // Subscribing before CopyTo lets every progress report during the copy reach
                    // ProgressChanged.
                    source.ProgressChanged += (sender, e) => this.ProgressChanged?.Invoke(this, e);
                    source.CopyTo(target);
                }

                this.Success = true;
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is OperationCanceledException)
            {
                // Only these failures are logged and swallowed; any other exception leaves Copy.
                Logging.DebugLogger.WriteError(exception, "Copying '" + this.sourceFilePath + "' failed.");
            }
        }
    }
}
