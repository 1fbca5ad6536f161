/*
 * Holds the starting state for creating a signal. It copies the signal lists and keeps the start
 * signal and start bit. It also records the start signal's bit width, total bit offset and IO type
 * at the moment of construction.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
  using System.Collections.Generic;
  using Syritia.SignalConnection;
  using BelneVel.SignalConnection.Common;
  using BelneVel.SignalConnection.Common.KrcSpecific;

  public class CreateSignal
  {
    public CreateSignal(IEnumerable<IFdtSignal> allSignals, IEnumerable<IUserDefinedFdtSignal> userDefinedFdtSignals, IFdtSignal startSignal, long startBit)
    {
      // Each sequence is enumerated once into a new list, so later changes to the caller's
      // collections do not show up here.
      this.AllSignals = new List<IFdtSignal>(allSignals);
      this.UserDefinedFdtSignals = new List<IUserDefinedFdtSignal>(userDefinedFdtSignals);
      this.StartSignal = startSignal;
      // These values are read once, so they keep what startSignal reported at construction even if
      // it changes afterwards.
      this.OriginalBitWidth = ConnectionHelper.GetBitWidth(startSignal);
      this.StartBit = startBit;
      this.OriginlaTotalBitOffset = startSignal.Address.TotalBitOffset;
      this.OriginalIOType = startSignal.IOType;
    }

    public long StartBit { get; set; }
    public int Delta { get; set; }
    public long OriginalBitWidth { get; private set; }
    public long OriginlaTotalBitOffset { get; private set; }

    public IFdtSignal StartSignal { get; private set; }
    public List<IFdtSignal> AllSignals { get; private set; }
    public IOType OriginalIOType { get; private set; }
    public List<IUserDefinedFdtSignal> UserDefinedFdtSignals { get; private set; }
  }
}
