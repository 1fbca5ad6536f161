using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// The signal group file of a project (root ArrayOfGroupSignal).
  /// </summary>
  [XmlRoot("ArrayOfGroupSignal")]
  public class SerializedGroupSignalList : List<GroupSignal>
  {
  }
}
