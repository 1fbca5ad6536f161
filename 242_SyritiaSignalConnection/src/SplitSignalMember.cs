namespace Syritia.SignalConnection
{
  /// <summary>
  /// One member of a split signal: a part of the original signal's bits.
  /// </summary>
  public class SplitSignalMember
  {
    /// <summary>The system name connections of the member name.</summary>
    public string SystemName { get; set; }

    /// <summary>The name shown.</summary>
    public string DisplayName { get; set; }

    /// <summary>The data type of the member.</summary>
    public IecType DataType { get; set; }

    /// <summary>The bit of the original signal at which the member starts.</summary>
    public int SplitStartBit { get; set; }

    /// <summary>The bits the member uses.</summary>
    public int SplitUsedBitWidth { get; set; }
  }
}
