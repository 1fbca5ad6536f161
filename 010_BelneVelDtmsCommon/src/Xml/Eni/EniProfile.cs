/*
 * Reads and writes the root EtherCATConfig element of a configuration document through
 * IXmlSerializable, holding its Version attribute and one nested Config. ReadXml walks the root's
 * attributes first, then its child nodes, hands a Config element to Config.ReadXml and reports
 * anything else through SerializerHelper. WriteXml emits the same root with Version, a
 * schema-location attribute and the Config subtree. The reader must sit on the EtherCATConfig
 * start tag before ReadXml is called.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class EniProfile : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public string Version { get; set; }

        public Config Config { get; set; }
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "EtherCATConfig");
            // Captured before moving onto the attributes, because IsEmptyElement reports false
            // once the reader is positioned on an attribute rather than on the element.
            bool isEmpty = reader.IsEmptyElement;

            // read attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                    case "xsi:schemaLocation":
                    case "xsi:noNamespaceSchemaLocation":
                        // ignore
                        break;
                    case "Version": Version = reader.ReadContentAsString(); break;
                    default:
                        // Any other namespace declaration with the xmlns prefix is skipped like
                        // the named ones instead of being reported as unexpected.
                        if (reader.Prefix == "xmlns") break;

                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (!isEmpty)
            {
                // Calling Read from an attribute position moves to the node after the start tag,
                // so the loop begins with the first child. It returns at the first EndElement it
                // meets, which is the root's closing tag as long as Config.ReadXml leaves the
                // reader on Config's own end tag.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            return;
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "Config":
                                    // A second Config element replaces the first, so only the last
                                    // one is kept.
                                    Config = new Config();
                                    Config.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EtherCATConfig");
            // When Version is null the attribute is left out entirely rather than written empty.
            if (Version != null) { writer.WriteStartAttribute("Version"); writer.WriteValue(Version); writer.WriteEndAttribute(); }

            SerializerHelper.WriteAttribute(
                writer,
                "xsi",
                "noNamespaceSchemaLocation",
                "http://www.w3.org/2001/XMLSchema-instance",
                @"/Roboter/Config/System/Common/Schemes/EtherCATConfig.xsd");
            // A null Config produces a root with no child, which ReadXml reads back with Config
            // left null.
            if (Config != null) { Config.WriteXml(writer); }

            writer.WriteEndElement();
        }

        #endregion
    }
}
