/*
 * Recursive data contract: each entry lists child entries of its own type, which builds a tree of
 * any depth.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[DataContract]
public class DeviceDtmInfo
{
  [DataMember]
  public List<DeviceDtmInfo> Children { get; set; }

  [DataMember]
  public string Name { get; set; }

  [DataMember]
  public string Type { get; set; }
}
