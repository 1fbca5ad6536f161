using System.Collections.Generic;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// The persisted form of a signal split into members of a narrower data type.
  /// </summary>
  public class SplitSignal
  {
    /// <summary>The provider of the split signal.</summary>
    public string SignalProviderSystemName { get; set; }

    /// <summary>The system name of the signal that is split.</summary>
    public string SplitSourceSystemName { get; set; }

    /// <summary>The data type of the members.</summary>
    public IecType SplitDataType { get; set; }

    /// <summary>The members, in the order of their start bits.</summary>
    public List<SplitSignalMember> SplitMembers { get; set; } = new List<SplitSignalMember>();
  }
}
