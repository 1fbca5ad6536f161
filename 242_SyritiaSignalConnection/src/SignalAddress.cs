namespace Syritia.SignalConnection
{
  /// <summary>
  /// The bit address of a fieldbus signal in its process image.
  /// </summary>
  public class SignalAddress
  {
    public SignalAddress(long totalBitOffset)
    {
      this.TotalBitOffset = totalBitOffset;
    }

    public long TotalBitOffset { get; }

    /// <summary>The byte holding the first bit, e.g. bit 17 lies in byte 2.</summary>
    public long ByteOffset
    {
      get { return this.TotalBitOffset >> 3; }
    }

    /// <summary>The bit in that byte, e.g. bit 17 is bit 1 of byte 2.</summary>
    public long BitOffset
    {
      get { return this.TotalBitOffset & 7; }
    }
  }
}
