namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.IO;

    /// <summary>
    /// Wraps a stream and reports every read or write as progress against a known total length.
    /// A handler that sets <see cref="ProgressChangedEventArgs.Canceled"/> stops the transfer: the
    /// next read or write throws <see cref="OperationCanceledException"/>.
    /// </summary>
    public class StreamWithProgress : Stream
    {
        private readonly Stream inner;

        private readonly long length;

        private long bytesTransferred;

        private bool canceled;

        public StreamWithProgress(Stream inner)
            : this(inner, inner.Length)
        {
        }

        public StreamWithProgress(Stream inner, long length)
        {
            this.inner = inner ?? throw new ArgumentNullException(nameof(inner));
            this.length = length;
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public override bool CanRead => this.inner.CanRead;

        public override bool CanSeek => this.inner.CanSeek;

        public override bool CanWrite => this.inner.CanWrite;

        public override long Length => this.length;

        public override long Position
        {
            get => this.inner.Position;
            set => this.inner.Position = value;
        }

        public override void Flush()
        {
            this.inner.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            this.ThrowIfCanceled();
            var read = this.inner.Read(buffer, offset, count);
            this.Report(read);
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            this.ThrowIfCanceled();
            this.inner.Write(buffer, offset, count);
            this.Report(count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return this.inner.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            this.inner.SetLength(value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.inner.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Report(int count)
        {
            // The end of the stream (a read of 0) is reported as 100% even when the length was
            // only an estimate.
            this.bytesTransferred += count;
            var percentage = count == 0 || this.length <= 0
                ? 100
                : (int)Math.Min(100, this.bytesTransferred * 100 / this.length);
            var e = new ProgressChangedEventArgs(percentage, this.bytesTransferred, this.length);
            this.ProgressChanged?.Invoke(this, e);
            this.canceled |= e.Canceled;
        }

        private void ThrowIfCanceled()
        {
            if (this.canceled)
            {
                throw new OperationCanceledException("The stream transfer was canceled.");
            }
        }

        /// <summary>
        /// Progress of one read or write; <see cref="Canceled"/> is set by a handler to stop the transfer.
        /// </summary>
        public class ProgressChangedEventArgs : System.ComponentModel.ProgressChangedEventArgs
        {
            public ProgressChangedEventArgs(int progressPercentage, long bytesRead, long length)
                : base(progressPercentage, null)
            {
                this.BytesRead = bytesRead;
                this.Length = length;
            }

            public long BytesRead { get; }

            public long Length { get; }

            public bool Canceled { get; set; }
        }
    }
}
