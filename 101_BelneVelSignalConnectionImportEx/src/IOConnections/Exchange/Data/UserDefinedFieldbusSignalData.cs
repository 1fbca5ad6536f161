/*
 * Mutable record pairing an original and a new signal name on a device, with a bit offset, a bit
 * length, a signal type and the name lookup mode.
 */
using BelneVel.SignalConnection.Common.Enums;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

public class UserDefinedFieldbusSignalData
{
  public string Device
  {
    get;
    set;
  }

  public string OriginalSignal
  {
    get;
    set;
  }

  public NameLookupType NameLookupType
  {
    get;
    set;
  }

  public string NewSignal
  {
    get;
    set;
  }

  /// <summary>
  /// Both bit values are unsigned, so they can never be negative; nothing here checks them against
  /// the signal's size.
  /// </summary>
  public uint BitOffset
  {
    get;
    set;
  }

  public uint BitLength
  {
    get;
    set;
  }

  public FdtSignalType SignalType
  {
    get;
    set;
  }

  /// <summary>
  /// Lists all seven properties, but puts NameLookupType last rather than in declaration order.
  /// </summary>
  public override string ToString()
  {
    return $"Device: {Device}, OriginalSignal: {OriginalSignal}, NewSignal: {NewSignal}, BitOffset: {BitOffset}, BitLength: {BitLength}, SignalType: {SignalType}, NameLookupType: {NameLookupType}";
  }
}
