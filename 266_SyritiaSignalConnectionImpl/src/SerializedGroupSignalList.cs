using System.Collections.Generic;
using System.Xml.Serialization;
using Syritia.SignalConnection;

namespace Syritia.SignalConnectionImpl
{
  /// <summary>
  /// The signal group file of a project (root ArrayOfGroupSignal).
  /// </summary>
  [XmlRoot("ArrayOfGroupSignal")]
  public class SerializedGroupSignalList : List<GroupSignal>
  {
  }
}
