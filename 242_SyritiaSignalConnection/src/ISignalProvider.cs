using System;
using System.Collections.Generic;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// Source of connectable signals, shown as a signal tree.
  /// </summary>
  public partial interface ISignalProvider
  {
    string DisplayName { get; }

    /// <summary>
    /// The provider's system name, the one its signals carry as <c>SignalProviderSystemName</c>.
    /// </summary>
    string SystemName { get; }

    IEnumerable<ITreeItem> TreeItems { get; }

    event EventHandler ContentsChanged;

    event EventHandler SignalsChanged;

    IList<IIOSignal> GetIOSignals(ITreeItem item);

    /// <summary>The provider's signal of a full name, or null.</summary>
    IIOSignal GetIOSignal(string fullName);

    /// <summary>The tree item that holds a signal of this provider.</summary>
    ITreeItem GetTreeItem(IIOSignal signal);

    /// <summary>The path of a signal of this provider as connections show it.</summary>
    string GetDisplayPath(IIOSignal signal);

    /// <summary>Loads the provider's signals of the project opened (the URI of its project file).</summary>
    void ProjectOpen(System.Uri uri);
  }
}
