using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// The connection list file of a project (root ArrayOfConnection, one Connection element each).
  /// </summary>
  [XmlRoot("ArrayOfConnection")]
  public class SerializedConnectionList : List<Connection>
  {
  }
}
