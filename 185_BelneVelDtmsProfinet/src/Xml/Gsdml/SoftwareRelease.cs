using System.Xml.Serialization;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  /// <summary>
  /// Represents the gsdml element SoftwareRelease
  /// </summary>
  public class SoftwareRelease : StringValue
  {
    /// <summary>
    /// Supplies the element name that the StringValue base class uses for both reading and writing.
    /// </summary>
    public SoftwareRelease()
      : base("SoftwareRelease")
    {
    }
  }
}
