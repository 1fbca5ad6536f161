using System.Collections.Generic;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// The persisted form of a group of signals joined into one signal of a wider data type.
  /// </summary>
  public class GroupSignal
  {
    public string SystemName { get; set; }

    public string DisplayName { get; set; }

    public string SignalProviderSystemName { get; set; }

    public IecType DataType { get; set; }

    public List<string> GroupMemberSystemNames { get; set; } = new List<string>();
  }
}
