/*
 * Renames a signal, changes its IEC type, or both, by building a user-defined replacement and
 * swapping it into AllSignals in place. The tree item is updated only when something changed, and
 * the result tells whether it did.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation
{
  public class SignalManipulationModify : SignalManipulationBase, ISignalManipulationModify
  {
    public SignalManipulationModify(IFdtTreeItem fdtTreeItem, List<IFdtSignal> allSignals, IEnumerable<ILandaliaProcessChannelProxy> dtmSignals)
      : base(fdtTreeItem, allSignals, dtmSignals)
    {
    }

    public bool ModifySignal(IFdtSignal originalSignal, string name, Syritia.SignalConnection.IecType iecType)
    {
      var updated = false;
      IUserDefinedFdtSignal userDefinedFdtSignal = null;
      // A rename applies only if the name is non-blank and no signal already has the trimmed name,
      // so keeping the current name counts as taken and changes nothing.
      if (!string.IsNullOrWhiteSpace(name) && !AllSignals.Any(x => x.Name.Equals(name.Trim())))
      {
        var processChannelProxy = FindProcessChannelProxy(originalSignal);
        if (processChannelProxy == null)
        {
          // Returning here also skips any pending type change.
          return false;
        }

        userDefinedFdtSignal = CreateUserDefinedSignalWithNewSignalName(processChannelProxy, originalSignal, name);

        updated = true;
      }

      // A type change is applied on top of any renamed signal built just above, so both changes
      // are kept and the renamed signal still refers to its channel.
      if (originalSignal.DataType != iecType)
      {
        var renamedSignal = userDefinedFdtSignal as UserDefinedSignal;
        if (renamedSignal != null)
        {
          renamedSignal.DataType = iecType;
        }
        else
        {
          // Without a rename, the replacement is copied from the original signal and only its type
          // is changed.
          userDefinedFdtSignal = CreateUserDefinedSignalWithDateType(originalSignal, iecType);
        }

        updated = true;
      }

      // A replacement exists whenever updated is true, because both branches above assign one
      // before they set the flag.
      if (updated && userDefinedFdtSignal != null)
      {
        AllSignals.Replace(originalSignal, userDefinedFdtSignal);
      }

      if (updated)
      {
        UpdateSignals();
      }

      return updated;
    }

    private IUserDefinedFdtSignal CreateUserDefinedSignalWithDateType(IFdtSignal signal, Syritia.SignalConnection.IecType type)
    {
      return new UserDefinedSignal(signal)
      {
        DataType = type
      };
    }

    /// <summary>
    /// The new signal keeps the original's bit offset, bit width and byte-swap setting; its signal
    /// class comes from the original data type.
    /// </summary>
    private IUserDefinedFdtSignal CreateUserDefinedSignalWithNewSignalName(ILandaliaProcessChannelProxy processChannelProxy, IFdtSignal signal, string name)
    {
      return new UserDefinedSignal(processChannelProxy, signal.Address.TotalBitOffset, name, signal.DataType.GetSignalClass(), signal.GetBitWidth(), signal.SwappedBytes, false);
    }
  }
}
