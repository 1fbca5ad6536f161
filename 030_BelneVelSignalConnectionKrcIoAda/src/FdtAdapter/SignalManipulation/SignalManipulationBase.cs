/*
 * Holds the state shared by the signal manipulation classes: the tree item, the editable list of
 * all its signals, and the DTM channel proxies. Derived classes change AllSignals and then call
 * UpdateSignals to push the result to the tree item.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation
{
  public class SignalManipulationBase
  {
    protected SignalManipulationBase(IFdtTreeItem fdtTreeItem, List<IFdtSignal> allSignals, IEnumerable<ILandaliaProcessChannelProxy> dtmSignals)
    {
      FdtTreeItem = fdtTreeItem;
      AllSignals = allSignals;
      DtmSignals = dtmSignals;
    }

    protected List<IFdtSignal> AllSignals { get; }

    protected IEnumerable<ILandaliaProcessChannelProxy> DtmSignals { get; }

    protected IFdtTreeItem FdtTreeItem { get; }

    /// <summary>
    /// For the concrete FdtTreeItem, its user-defined signals are first replaced with a new list of
    /// the IUserDefinedFdtSignal entries in AllSignals; any other implementation only gets
    /// UpdateSignals.
    /// </summary>
    protected void UpdateSignals()
    {
      var updateFdtTreeItem = FdtTreeItem as FdtTreeItem;
      if (updateFdtTreeItem != null)
      {
        var userDefinedSignals = AllSignals.OfType<IUserDefinedFdtSignal>();
        updateFdtTreeItem.UserDefinedSignals = new List<IUserDefinedFdtSignal>(userDefinedSignals);
      }

      FdtTreeItem.UpdateSignals();
    }

    /// <summary>
    /// Each clash appends ".n" to the current result, not to the original: if "A" is taken it tries
    /// "A.0", and if that is taken too, "A.0.1". The comparison is exact and case-sensitive.
    /// </summary>
    protected string CreateUniqueSignalName(string newSigName, List<IFdtSignal> checkToo)
    {
      if (newSigName == null)
      {
        throw new System.ArgumentNullException("newSigName");
      }

      var nameIsUnique = false;
      var postfix = 0;
      var result = newSigName;
      while (!nameIsUnique)
      {
        nameIsUnique = true;
        if (AllSignals.Any(x => x.Name == result) || checkToo.Any(x => x.Name == result))
        {
          result = string.Format("{0}.{1}", result, postfix++);
          nameIsUnique = false;
        }
      }

      return result;
    }

    /// <summary>
    /// Picks the first proxy of the given direction whose bit range contains the offset; a proxy at
    /// 16 with width 8 matches offsets 16 to 23. Returns null if none matches.
    /// </summary>
    protected ILandaliaProcessChannelProxy FindProcessChannelProxy(long totalBitOffset, IOType direction)
    {
      return DtmSignals.FirstOrDefault(
        x => x.Address.TotalBitOffset <= totalBitOffset && x.Address.TotalBitOffset + x.GetBitWidth() > totalBitOffset && x.IOType == direction);
    }

    protected ILandaliaProcessChannelProxy FindProcessChannelProxy(IFdtSignal signal)
    {
      var processChannelProxy = signal as ILandaliaProcessChannelProxy;
      return processChannelProxy ?? FindProcessChannelProxy(signal.Address.TotalBitOffset, signal.IOType);
    }
  }
}
