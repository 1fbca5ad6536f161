/*
 * Reads a GSDML CategoryItem element into an ID, a text reference and an optional InfoText child.
 * ID and TextId are required attributes, checked after the attribute loop. InfoText is the only
 * child element name handled, and any other goes to SerializerHelper.UnexpectedElement.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class Category : ICategory, ITextReference, IXmlReadable
    {
        #region ITextReference Members
        
        public string TextId { get; set; }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "CategoryItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool IsEmptyElement = reader.IsEmptyElement;
            // Both are cleared so the presence checks reflect this element only.
            TextId = null;
            Id = null;
            // Read Attribut
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns": continue;
                    case "TextId":
                        TextId = reader.ReadContentAsString().Intern();
                        break;
                    // The XML attribute is spelled ID; the match is case-sensitive, so an
                    // attribute written id or Id falls through to the default branch.
                    case "ID":
                        Id = reader.ReadContentAsString().Intern();
                        break;
                    default:
                        if (reader.Prefix == "xmlns") continue;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Checked after the loop, so the two attributes may appear in either order.
            SerializerHelper.ExpectIf(reader, TextId == null, XmlNodeType.Attribute, "TextId");
            SerializerHelper.ExpectIf(reader, Id == null, XmlNodeType.Attribute, "ID");
            if (!IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Whitespace) continue;
                    if (reader.NodeType == XmlNodeType.Comment) continue;
                    if (reader.NodeType == XmlNodeType.EndElement) break;
                    if (reader.NodeType != XmlNodeType.Element) { SerializerHelper.UnexpectedNodeType(reader); continue; }
                    switch (reader.LocalName)
                    {
                        case "InfoText":
                            // Each InfoText child replaces the previous one, so only the last is
                            // kept.
                            InfoText = new InfoText();
                            InfoText.ReadXml(reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                    }
                }
            }

        }
        #endregion

        #region ICategory Members

        public string Id { get; set; }
        /// <summary>
        /// Typed as ITextReference and set to an InfoText instance; it is null when no InfoText
        /// child has been read into this instance.
        /// </summary>
        public ITextReference InfoText { get; set; }

        #endregion
    }
}
