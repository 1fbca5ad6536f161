using System.Collections.Generic;
using System.Xml.Serialization;
using Syritia.SignalConnection;

namespace Syritia.SignalConnectionImpl
{
  /// <summary>
  /// The split signal file of a project (root ArrayOfSplitSignal).
  /// </summary>
  [XmlRoot("ArrayOfSplitSignal")]
  public class SerializedSplitSignalList : List<SplitSignal>
  {
  }
}
