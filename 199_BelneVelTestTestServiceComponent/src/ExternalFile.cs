/*
 * Data contract that names an external file and gives its path.
 */
using System.Runtime.Serialization;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[DataContract]
public class ExternalFile
{
  [DataMember]
  public string Name { get; set; }

  [DataMember]
  public string Path { get; set; }

  public override string ToString()
  {
    // Returns only Name, without Path; a null Name gives null.
    return Name;
  }
}
