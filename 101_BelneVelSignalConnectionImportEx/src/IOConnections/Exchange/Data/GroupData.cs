/*
 * Plain mutable data holder for one signal group: its provider name, IEC data type, display and
 * system names, and its list of signals, plus a summary string.
 */
using System.Collections.Generic;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

public class GroupData
{
  public GroupData()
  {
    // Starts as an empty list, so ToString can read Signals.Count on a fresh instance.
    this.Signals = new List<SignalData>();
  }

  public string ProviderName
  {
    get;
    set;
  }

  public IecType DataType
  {
    get;
    set;
  }

  public string DisplayName
  {
    get;
    set;
  }

  public string SystemName
  {
    get;
    set;
  }

  public List<SignalData> Signals
  {
    get;
    set;
  }

  public override string ToString()
  {
    return $"ProviderName: {ProviderName}, DataType: {DataType}, DisplayName: {DisplayName}, Signals: {Signals.Count}";
  }
}
