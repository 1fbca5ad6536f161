/*
 * Reads a PROFIenergy element from GSDML XML, keeping only its optional boolean attribute
 * PESAP_uses_PROFIenergyASE and accepting no child elements. The reader must be on the element's
 * start tag when ReadXml is called, and the method consumes the element up to its end tag when it
 * has content.
 */
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    [PublicAPI]
    public class PROFIEnergy : IXmlReadable
    {
        [PublicAPI]
        public bool PESAP_uses_PROFIenergyASE { get; private set; }

        [PublicAPI]
        public bool PESAP_uses_PROFIenergyASESpecified { get; private set; }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "PROFIenergy", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // Captured before moving to attributes, because IsEmptyElement is false once the
            // reader sits on an attribute node.
            var empty = reader.IsEmptyElement;
            // Attributes are visited from last to first: with two attributes, i=2 reads index 1
            // and i=1 reads index 0.
            for (int i = reader.AttributeCount; i > 0; i--)
            {
                reader.MoveToAttribute(i - 1);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "PESAP_uses_PROFIenergyASE":
                        PESAP_uses_PROFIenergyASE = reader.ReadContentAsBoolean();
                        PESAP_uses_PROFIenergyASESpecified = true;
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!empty)
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // The only case is default, so every child element is handed to
                            // UnexpectedElement.
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
        }
    }
}
