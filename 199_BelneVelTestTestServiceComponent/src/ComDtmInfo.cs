/*
 * Data contract for a ComDtm entry, with its name, type and field bus, and the DeviceDtmInfo trees
 * beneath it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[DataContract]
public class ComDtmInfo
{
  /// <summary>
  /// No constructor fills this list, so it stays null until it is set or deserialized.
  /// </summary>
  [DataMember]
  public List<DeviceDtmInfo> Children { get; set; }

  [DataMember]
  public string FieldBus { get; set; }

  [DataMember]
  public string Name { get; set; }

  [DataMember]
  public string Type { get; set; }
}
