/*
 * Merges several signals into one user-defined signal with the given bit length and IEC type,
 * placed at the lowest bit offset among them. The originals are removed from AllSignals and the
 * new signal is added.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation
{
  public class SignalManipulationGroup : SignalManipulationBase, ISignalManipulationGroup
  {
    public SignalManipulationGroup(IFdtTreeItem fdtTreeItem, List<IFdtSignal> allSignals, IEnumerable<ILandaliaProcessChannelProxy> dtmSignals)
      : base(fdtTreeItem, allSignals, dtmSignals)
    {
    }

    public bool GroupSignals(IEnumerable<IFdtSignal> signalsToGroup, int bitLength, Syritia.SignalConnection.IecType iecType)
    {
      // The input is materialized once so the check and the sort see the same items.
      var signals = signalsToGroup.ToList();
      if (!CanGroupSignals(signals, bitLength))
      {
        return false;
      }

      var groupSuccess = false;
      var sortedSignalsToGroup = signals.OrderBy(x => x.Address.TotalBitOffset).ToList();
      var firstSignal = sortedSignalsToGroup.FirstOrDefault();
      // An empty input passes the length check with a sum of 0 and ends here, returning false.
      if (firstSignal != null)
      {
        // The proxy is looked up by the first signal's offset and passed on as found, even when
        // null.
        var processChannelProxy = FindProcessChannelProxy(firstSignal.Address.TotalBitOffset, firstSignal.IOType);
        // The first signal is still in AllSignals at this point, so its name always clashes and
        // gets a suffix, e.g. "In1" becomes "In1.0".
        var userDefinedSignal = new UserDefinedSignal(processChannelProxy, firstSignal.Address.TotalBitOffset,
          CreateUniqueSignalName(firstSignal.Name, new List<IFdtSignal>()), firstSignal.DataType.GetSignalClass(), bitLength, iecType,
          firstSignal.SwappedBytes, false);

        sortedSignalsToGroup.ForEach(x => AllSignals.Remove(x));
        AllSignals.Add(userDefinedSignal);
        groupSuccess = true;
      }

      if (groupSuccess)
      {
        UpdateSignals();
      }

      return groupSuccess;
    }

    /// <summary>
    /// Rejects a target of 0 or 1 bit, or one smaller than the summed widths; three 8-bit signals
    /// (24 bits) fit into 32 but not into 16.
    /// </summary>
    private static bool CanGroupSignals(IEnumerable<IFdtSignal> signalsToGroup, int bitLength)
    {
      var currentBitLength = signalsToGroup.Sum(x => x.GetBitWidth());
      if (bitLength <= 1 || currentBitLength > bitLength)
      {
        return false;
      }

      return true;
    }
  }
}
