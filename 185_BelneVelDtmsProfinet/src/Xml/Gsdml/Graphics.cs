/*
 * Carries a group of GraphicItemRef entries in GraphicRefs, the only data it holds; GetSchema
 * returns null.
 */
using BelneVel.Dtms.Common;
using System.Xml;
using System.Xml.Schema;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class Graphics : IXmlReadable
    {
        public GraphicItemRef[] GraphicRefs { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
        }

        public void WriteXml(XmlWriter writer)
        {
        }
    }
}
