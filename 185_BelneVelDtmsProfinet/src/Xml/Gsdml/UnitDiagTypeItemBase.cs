/*
 * Abstract base whose only member is an abstract ReadXml for subclasses.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  public abstract class UnitDiagTypeItemBase : IXmlReadable
  {
    public abstract void ReadXml(XmlReader reader);
  }
}
