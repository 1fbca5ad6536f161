/*
 * Serializable data contract for a cell, holding its controllers, the active one, and a flag for
 * whether one is active.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[DataContract]
public class CellInfo
{
  public CellInfo()
  {
    // Starts as an empty list, so a newly constructed instance never has a null Controllers.
    Controllers = new List<ControllerInfo>();
  }

  [DataMember]
  public ControllerInfo ActiveController { get; set; }

  [DataMember]
  public List<ControllerInfo> Controllers { get; set; }

  [DataMember]
  public bool HasActiveContoller { get; set; }
}
