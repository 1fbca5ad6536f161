/*
 * Mutable record naming one signal on a device, with its length in bytes and how its name is
 * looked up.
 */
using BelneVel.SignalConnection.Common.Enums;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

public class SwappedFieldbusSignalData
{
  public string Device
  {
    get;
    set;
  }

  public string Signal
  {
    get;
    set;
  }

  public NameLookupType NameLookupType
  {
    get;
    set;
  }

  public int ByteLength
  {
    get;
    set;
  }

  /// <summary>
  /// Lists all four properties, with NameLookupType moved to the end.
  /// </summary>
  public override string ToString()
  {
    return $"Device: {Device}, Signal: {Signal}, ByteLength: {ByteLength}, NameLookupType: {NameLookupType}";
  }
}
