/*
 * Copies one field bus signal and its resolved bus address into flat values for printing. Create
 * walks every signal in a generation context and keeps only those that implement IFdtSignal.
 */
namespace BelneVel.RuntimeTools.FdtSignalPrintDocument
{
  using Syritia.SignalConnection;
  using BelneVel.SignalConnection.Common;
  using BelneVel.SignalConnection.Common.KrcSpecific;
  using System.Collections.Generic;

  internal class FdtSignal
  {
    internal FdtSignal(IXmlGenerationContext context, IFdtSignal signal)
    {
      // Resolves the signal's bus address once. Driver and Instance are then taken from two levels
      // of owners above that address.
      IBusAddress address = context.GetAddress(signal);  
      this.Driver = address.Owner.Owner.Name;
      this.Instance = address.Owner.Name;
      // MemoryOffset is a bit offset here, as the consumers split it into byte and bit.
      this.BitOffset = (uint)address.MemoryOffset;
      this.BitLength = address.BitLength;
      this.DeviceName = signal.DeviceName;
      this.Name = signal.Name;
      // Data type and direction are stored as their ToString text, so they print exactly as the
      // enums name them.
      this.DataType = signal.DataType.ToString();
      this.Direction = address.Direction.ToString();
      this.IsSafeSignal = signal.IsSafeSignal;
    }

    internal string DeviceName { get; set; }
    internal string Name { get; set; }
    internal string Driver { get; set; }
    internal string Instance { get; set; }
    internal uint BitOffset { get; set; }
    internal uint BitLength { get; set; }
    internal string DataType { get; set; }
    internal string Direction { get; set; }
    internal bool IsSafeSignal { get; set; }

    /// <summary>
    /// Create from IXmlGenerationContext
    /// </summary>
    internal static List<FdtSignal> Create(IXmlGenerationContext context)
    {
      List<FdtSignal> signals = new List<FdtSignal>();
      foreach (var signal in context.AllSignals)
      {      
        // Signals of other kinds are skipped silently, so the list can be empty.
        IFdtSignal fdtSignal = signal as IFdtSignal;
        if (fdtSignal != null)
        {
          signals.Add(new FdtSignal(context, fdtSignal));
        }
      }
      return signals;
    }
  }
}
