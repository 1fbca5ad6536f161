/*
 * Declares load, save and clear members for three kinds of data: the tool's connections, its group
 * information and its split information. Each kind has a settable changed flag, and the interface
 * also raises a ModificationChanged event.
 */
using System;
using System.Collections.Generic;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// Saving and loading of the connection tool's connections, groups and splits.
  /// </summary>
  public interface IConnectionToolPersistence
  {
    event EventHandler ModificationChanged;

    bool ConnectionListChanged { get; set; }

    bool GroupInfoChanged { get; set; }

    bool SplitInfoChanged { get; set; }

    void LoadConnections(IList<IConnection> connections);

    void LoadGroupInfo(IList<GroupSignal> groupInfo);

    void LoadSplitInfo(IList<SplitSignal> splitInfo);

    IList<IConnection> SaveConnections();

    IList<GroupSignal> SaveGroupInfo();

    IList<SplitSignal> SaveSplitInfo();

    void ClearConnections();

    void ClearGroupInfo();

    void ClearSplitInfo();
  }
}
