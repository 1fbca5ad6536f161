/*
 * Data contract holding a team's name and description, used by ControllerInfo.Team.
 */
using System.Runtime.Serialization;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[DataContract]
public class TeamInfo
{
  [DataMember]
  public string Description { get; set; }

  [DataMember]
  public string Name { get; set; }
}
