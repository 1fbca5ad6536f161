/*
 * Reads the root "configuration" element, in the empty namespace, of the configuration file next
 * to the assembly. It keeps only the array of EtherCatSegment entries. EtherCatEniCommunicationDtm
 * builds its device list from that array and looks up its segment in it. The parsing pattern is
 * attributes first, then child elements until the closing tag.
 */
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCatEni.Configuration
{
    internal class ConfigurationRoot : IXmlReadable
    {

        public EtherCatSegment[] Segments { get; set; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "configuration", "");
            bool IsEmpty = reader.IsEmptyElement;
            // The root defines no attributes of its own, so anything other than a namespace
            // declaration is reported as unexpected.
            for (int i = (reader.AttributeCount - 1); (0 <= i); i += -1)
            {
                reader.MoveToAttribute(i);
                if ((reader.Name == "xmlns"))
                {
                }
                else
                {
                    if ((reader.Prefix == "xmlns"))
                    {
                    }
                    else
                    {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                }
            }
            if (!(IsEmpty))
            {
                while (reader.Read())
                {
                    System.Xml.XmlNodeType nt = reader.NodeType;
                    if ((nt == System.Xml.XmlNodeType.EndElement))
                    {
                        break;
                    }
                    if ((nt == System.Xml.XmlNodeType.Element))
                    {
                        if ((reader.LocalName == "EtherCatSegments"))
                        {
                            // Segments is assigned only when an EtherCatSegments child is present,
                            // so without one it stays null. A second EtherCatSegments element
                            // replaces the array read from the first.
                            Segments = SerializerHelper.ReadArray<EtherCatSegment>(reader, "EtherCatSegment", null);
                            continue;
                        }
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                    if ((nt == System.Xml.XmlNodeType.Whitespace))
                    {
                        continue;
                    }
                    if ((nt == System.Xml.XmlNodeType.Comment))
                    {
                        continue;
                    }
                    SerializerHelper.UnexpectedNodeType(reader);
                }
            }
        }
    }
}
