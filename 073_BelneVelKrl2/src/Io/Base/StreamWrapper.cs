/*
 * Wraps a stream so that closing it runs a callback once, after the written data has been flushed
 * to the inner stream.
 */
namespace BelneVel.Krl2.Io.Base
{
  using System;
  using System.IO;

  /// <summary>
  /// Passes everything to the inner stream and calls back once when the stream is closed, so a
  /// file can take over what was written.
  /// </summary>
  internal class StreamWrapper : Stream
  {
    private readonly Stream inner;
    private Action onClose;

    public StreamWrapper(Stream inner, Action onClose)
    {
      this.inner = inner ?? throw new ArgumentNullException(nameof(inner));
      this.onClose = onClose;
    }

    public override bool CanRead => inner.CanRead;

    public override bool CanSeek => inner.CanSeek;

    public override bool CanWrite => inner.CanWrite;

    public override long Length => inner.Length;

    public override long Position
    {
      get => inner.Position;
      set => inner.Position = value;
    }

    public override void Flush() => inner.Flush();

    public override int Read(byte[] buffer, int offset, int count) => inner.Read(buffer, offset, count);

    public override long Seek(long offset, SeekOrigin origin) => inner.Seek(offset, origin);

    public override void SetLength(long value) => inner.SetLength(value);

    public override void Write(byte[] buffer, int offset, int count) => inner.Write(buffer, offset, count);

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Flushed first, so the callback sees every written byte in the inner stream.
        inner.Flush();
        var callback = onClose;
        // The callback is cleared before it runs, so a second Dispose does not invoke it again.
        onClose = null;
        callback?.Invoke();
        // The inner stream is disposed only after the callback, so the callback can still use it.
        inner.Dispose();
      }

      base.Dispose(disposing);
    }
  }
}
