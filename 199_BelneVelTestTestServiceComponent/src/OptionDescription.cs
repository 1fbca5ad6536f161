/*
 * Data contract that pairs an option Identifier with a MinVersion string.
 */
using System.Runtime.Serialization;

namespace BelneVel.Test.TestServiceComponent.Contracts
{
  [DataContract]
  public class OptionDescription
  {
    [DataMember]
    public string Identifier { get; set; }

    [DataMember]
    public string MinVersion { get; set; }
  }
}
