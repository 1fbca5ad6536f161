using System.Collections.Generic;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// A node of the signal tree a signal provider shows.
  /// </summary>
  public interface ITreeItem
  {
    string DisplayName { get; }

    string IconName { get; }

    /// <summary>Directions of the signals below this item (SignalIn, SignalOut or both).</summary>
    IOType SignalTypes { get; }

    IEnumerable<ITreeItem> SubItems { get; }

    object Tag { get; }
  }
}
