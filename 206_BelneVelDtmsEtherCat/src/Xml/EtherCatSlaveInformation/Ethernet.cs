/*
 * Maps the EoE element to two optional boolean flags. The MAC attribute is carried by
 * MediaAccessControl and the IP attribute by IP. ReadXml clears both presence markers, sets a
 * value and its marker for each attribute found, and accepts only comments and whitespace as
 * content. WriteXml writes an attribute only when its marker is true, so a missing attribute stays
 * missing.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal partial class Ethernet : IXmlReadable
    {
        #region Public Properties

        public bool MediaAccessControl { get; set; }

        public bool MediaAccessControlSpecified { get; set; }

        public bool IP { get; set; }

        public bool IPSpecified { get; set; }

        #endregion Public Properties

        #region Read & Write

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This is read before MoveToAttribute, because IsEmptyElement is false once the reader
            // is on an attribute.
            bool isEmpty = reader.IsEmptyElement;

            MediaAccessControlSpecified = false;
            IPSpecified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        break;
                    // The XML name is MAC, not the property name. Renaming either side on its own
                    // breaks the mapping.
                    case "MAC":
                        // ReadContentAsBoolean reads the attribute value as an XML boolean, so "1"
                        // and "true" both give true.
                        MediaAccessControl = reader.ReadContentAsBoolean();
                        MediaAccessControlSpecified = true;
                        break;
                    case "IP":
                        IP = reader.ReadContentAsBoolean();
                        IPSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }

            // <EoE/> has no end tag. Without this check the loop would read on into the following
            // nodes.
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    switch (nodeType)
                    {
                        case XmlNodeType.EndElement:
                            // goto leaves both the switch and the loop, which a break cannot do.
                            goto exitWhileLoop;
                        case XmlNodeType.Element:
                            string name = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Comment:
                            break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }

            exitWhileLoop: ;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EoE");

            if (MediaAccessControlSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "MAC", MediaAccessControl);
            }

            if (IPSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "IP", IP);
            }

            writer.WriteEndElement();
        }

        #endregion Read & Write
    }
}
