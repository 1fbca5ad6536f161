using System.Collections.Generic;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using System.Text;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;
using System.Linq;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation
{
  /// <summary>
  ///   Provides methodes to split fieldbus-signals into smaller divisions.
  /// </summary>
  public class SignalManipulationSplit : SignalManipulationBase, ISignalManipulationSplit
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="SignalManipulationSplit"/> class.
    /// </summary>
    /// <param name="fdtTreeItem">The FDT tree item.</param>
    /// <param name="allSignals">All signals assigned to the FDT tree item.</param>
    /// <param name="dtmSignals">All signals of the DTMs.</param>
    public SignalManipulationSplit(IFdtTreeItem fdtTreeItem, List<IFdtSignal> allSignals, IEnumerable<ILandaliaProcessChannelProxy> dtmSignals)
      : base(fdtTreeItem, allSignals, dtmSignals)
    {
    }

    /// <summary>
    ///   Splits the signal.
    /// </summary>
    /// <param name="signalToSplit">The signal to split.</param>
    /// <param name="bitLength">Length of the bit.</param>
    /// <param name="iecType">Type of the IEC.</param>
    /// <param name="connectionCache">The connection cache.</param>
    /// <returns>True if the split was successful, false otherwise.</returns>
    public bool SplitSignal(IFdtSignal signalToSplit, int bitLength, Syritia.SignalConnection.IecType iecType, IEnumerable<string> connectionCache)
    {
      // bitWidth here is the number of parts. Example: a 16-bit signal with bitLength 4 gives 4
      // parts. A bitLength of 0 or less gives 1 part, which CanSplitSignals rejects.
      var bitWidth = bitLength > 0 ? ConnectionHelper.GetBitWidth(signalToSplit) / bitLength : 1;
      if (!CanSplitSignals(signalToSplit, bitWidth, connectionCache))
      {
        return false;
      }

      var newUserDefinedSignals = new List<IFdtSignal>();
      // Part i starts at offset + i·bitLength.
      for (var i = 0; i < bitWidth; i++)
      {
        var bitAddress = (signalToSplit.Address.TotalBitOffset + (i * bitLength));
        // Names are also checked against parts already built in this call, since those are not yet
        // in AllSignals.
        var newSigName = CreateUniqueSignalName(signalToSplit.Name + CreateAddressSuffix(bitAddress), newUserDefinedSignals);

        var modelContainer = signalToSplit as ILandaliaProcessChannelProxy;
        var specificProcessChannelProxy = modelContainer ?? FindProcessChannelProxy(bitAddress, signalToSplit.IOType);
        // Returning here leaves AllSignals untouched, because parts are only collected locally
        // until every one has a channel.
        if (specificProcessChannelProxy == null)
        {
          return false;
        }

        var userDefinedSignal = new UserDefinedSignal(specificProcessChannelProxy, bitAddress, newSigName, iecType.GetSignalClass(),
          bitLength, signalToSplit.SwappedBytes, false);

        newUserDefinedSignals.Add(userDefinedSignal);
      }

      AllSignals.Remove(signalToSplit);
      AllSignals.AddRange(newUserDefinedSignals);
      UpdateSignals();

      return true;
    }

    /// <summary>
    /// Only the bit position inside the byte (address &amp; 7) is appended. Example: address 13
    /// gives "_5". Duplicates are resolved by CreateUniqueSignalName.
    /// </summary>
    private static string CreateAddressSuffix(long address)
    {
      var builder = new StringBuilder();
      builder.Append('_');
      builder.Append(address & 7);

      return builder.ToString();
    }

    /// <summary>
    /// Splitting is refused when there would be fewer than 2 parts or the signal has a connection.
    /// </summary>
    private bool CanSplitSignals(IFdtSignal signalToSplit, long bitWidth, IEnumerable<string> connectionCache)
    {
      if (bitWidth <= 1)
      {
        return false;
      }

      if (IsSignalConnected(signalToSplit, connectionCache))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The cache holds full names with "/" and "\" removed, so the signal's name is normalised the
    /// same way before the lookup.
    /// </summary>
    private bool IsSignalConnected(IFdtSignal signal, IEnumerable<string> connectionCache)
    {
      var name = signal.FullName.Replace("/", string.Empty);
      name = name.Replace("\\", string.Empty);
      if (connectionCache.Contains(name))
      {
        return true;
      }

      return false;
    }
  }
}
