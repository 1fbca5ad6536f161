/*
 * Mutable data holder that pairs a provider name with the list of signals that can be connected to
 * it.
 */
using System.Collections.Generic;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

public class ProviderData
{
  public ProviderData()
  {
    // Empty by default, so ToString reports a count of 0 instead of failing.
    this.ConnectableSignals = new List<ConnectableSignalData>();
  }

  public string Name
  {
    get;
    set;
  }

  public List<ConnectableSignalData> ConnectableSignals
  {
    get;
    set;
  }

  public override string ToString()
  {
    return $"Name: {Name}, ConnectableSignals: {ConnectableSignals.Count}";
  }
}
