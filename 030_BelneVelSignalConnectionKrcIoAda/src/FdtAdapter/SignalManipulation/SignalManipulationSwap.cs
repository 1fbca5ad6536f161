using System.Collections.Generic;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation
{
  /// <summary>
  ///   Provides methodes to swap bytes.
  /// </summary>
  public class SignalManipulationSwap : SignalManipulationBase, ISignalManipulationSwap
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="SignalManipulationSwap"/> class.
    /// </summary>
    /// <param name="fdtTreeItem">The FDT tree item.</param>
    /// <param name="allSignals">All signals assigned to the FDT tree item.</param>
    /// <param name="dtmSignals">All signals of the DTMs.</param>
    public SignalManipulationSwap(IFdtTreeItem fdtTreeItem, List<IFdtSignal> allSignals, IEnumerable<ILandaliaProcessChannelProxy> dtmSignals)
      : base(fdtTreeItem, allSignals, dtmSignals)
    {
    }

    /// <summary>
    ///   Changes the swap state of the signal.
    /// </summary>
    /// <param name="signals">The signals.</param>
    /// <param name="swapBytes">New swap value.</param>
    public bool ChangeSwapSignals(IEnumerable<IFdtSignal> signals, int swapBytes)
    {
      // Every signal is rebuilt with the new swap value while keeping its name, full name, offset
      // and width. An empty sequence changes nothing and returns false.
      var updated = false;
      foreach (var signal in signals)
      {
        // This can be null when no channel covers the signal's address; it is passed on unchecked.
        var processChannelProxy = FindProcessChannelProxy(signal);
        var userDefinedFdtSignal = new UserDefinedSignal(processChannelProxy, signal.Address.TotalBitOffset, signal.Name, signal.FullName, signal.DataType.GetSignalClass(),
          signal.GetBitWidth(), swapBytes, false);

        AllSignals.Replace(signal, userDefinedFdtSignal);
        updated = true;
      }

      if (updated)
      {
        UpdateSignals();
      }

      return updated;
    }
  }
}
