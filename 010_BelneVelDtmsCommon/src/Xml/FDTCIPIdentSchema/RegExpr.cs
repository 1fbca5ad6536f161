/*
 * Maps a RegExpr element of the CIP identification schema, which carries two optional text
 * attributes, match and nomatch. ReadXml copies whichever of them are present and rejects any
 * other attribute except namespace declarations. It allows only comments and whitespace as
 * content. WriteXml writes the element in the same schema namespace and leaves out any attribute
 * whose property is null.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System;

namespace BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema
{
    [Serializable, GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class RegExpr : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Stays null when the attribute is absent. An empty attribute, match="", sets an empty
        /// string, which WriteXml writes back because only null is skipped.
        /// </summary>
        public string match { get; set; }

        public string nomatch { get; set; }

        public XmlSchema GetSchema() => 
            null;

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "RegExpr", "x-schema:FDTCIPIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            // Known attributes continue to the next index. An unknown name reaches the prefix
            // check below, which lets xmlns-prefixed declarations pass.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "match":
                        this.match = string.Intern(reader.Value);
                        continue;
                    case "nomatch":
                        this.nomatch = string.Intern(reader.Value);
                        continue;
                }
                if (!(reader.Prefix == "xmlns"))
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // Content is read until the first end tag. That tag belongs to this element, because
            // any child element is reported as unexpected rather than read.
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            string localName = reader.LocalName;
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("RegExpr", "x-schema:FDTCIPIdentSchema.xml");
            // Checked separately from nomatch, so either attribute can be written alone or both
            // can be left out, giving <RegExpr/>.
            if (this.match != null)
            {
                writer.WriteAttributeString("match", null, this.match);
            }
            if (this.nomatch != null)
            {
                writer.WriteAttributeString("nomatch", null, this.nomatch);
            }
            writer.WriteEndElement();
        }
    }
}
