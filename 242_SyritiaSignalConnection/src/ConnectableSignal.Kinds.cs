using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syritia.SignalConnection
{
  /// <content>The signals the connection tool makes of several original signals (a group) or of a part of one (a split member).</content>
  public partial class ConnectableSignal
  {
    /// <summary>
    /// Initializes a group or a split member.
    /// </summary>
    /// <param name="signalKind">Group or SplitMember.</param>
    /// <param name="systemName">The system name the connections of the signal name.</param>
    /// <param name="displayName">The name shown.</param>
    /// <param name="signalProviderSystemName">The provider of the original signals.</param>
    /// <param name="dataType">The data type of the group or of the member.</param>
    /// <param name="originalSignals">The grouped signals, or the one signal a member is part of.</param>
    /// <param name="splitStartBit">The bit of the original signal at which a member starts.</param>
    public ConnectableSignal(SignalKind signalKind, string systemName, string displayName, string signalProviderSystemName, IecType dataType, IList<IIOSignal> originalSignals, int splitStartBit)
    {
      OriginalSignal = signalKind == SignalKind.SplitMember && originalSignals.Count == 1 ? originalSignals[0] : null;
      OriginalSignals = new ReadOnlyCollection<IIOSignal>(new List<IIOSignal>(originalSignals));
      SignalKind = signalKind;
      SystemName = systemName;
      DisplayName = displayName;
      SignalProviderSystemName = signalProviderSystemName;
      DataType = dataType;
      IOType = originalSignals.Count > 0 ? originalSignals[0].IOType : IOType.None;
      SplitStartBit = splitStartBit;
    }
  }
}
