using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// The split signal file of a project (root ArrayOfSplitSignal).
  /// </summary>
  [XmlRoot("ArrayOfSplitSignal")]
  public class SerializedSplitSignalList : List<SplitSignal>
  {
  }
}
