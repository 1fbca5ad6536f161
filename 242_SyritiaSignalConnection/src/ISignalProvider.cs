using System;
using System.Collections.Generic;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// Source of connectable signals, shown as a signal tree.
  /// </summary>
  public interface ISignalProvider
  {
    string DisplayName { get; }

    IEnumerable<ITreeItem> TreeItems { get; }

    event EventHandler ContentsChanged;

    event EventHandler SignalsChanged;

    IList<IIOSignal> GetIOSignals(ITreeItem item);
  }
}
