/*
 * Reads a GSDML Assign element, which pairs a Content string with a TextId, and reports any child
 * element through SerializerHelper. Both attributes are required.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class Assign : ITextReference, IXmlReadable, IAssign
    {
        #region ITextReference Members

        public string TextId { get; set; }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Assign", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            bool IsEmptyElement = reader.IsEmptyElement;
            // Cleared first so the required-attribute checks below see only values from this
            // element, even when an instance is read twice.
            TextId = null;
            Content = null;
            // Read Attribut
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns": continue;
                    case "Content":
                        Content = reader.ReadContentAsString().Intern();
                        break;
                    case "TextId":
                        TextId = reader.ReadContentAsString().Intern();
                        break;
                    default:
                        if (reader.Prefix == "xmlns") continue;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Each missing required attribute is reported through ExpectIf, with TextId checked
            // before Content.
            SerializerHelper.ExpectIf(reader, TextId == null, XmlNodeType.Attribute, "TextId");
            SerializerHelper.ExpectIf(reader, Content == null, XmlNodeType.Attribute, "Content");
            if (!IsEmptyElement)
            {
                // Assign allows no children: whitespace and comments are skipped, and every
                // element met goes to UnexpectedElement.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Whitespace) continue;
                    if (reader.NodeType == XmlNodeType.Comment) continue;
                    if (reader.NodeType == XmlNodeType.EndElement) break;
                    if (reader.NodeType != XmlNodeType.Element) { SerializerHelper.UnexpectedNodeType(reader); continue; }
                    var tmp = reader.LocalName;
                    SerializerHelper.UnexpectedElement(reader);
                }
            }
        } // end ReadXml

        #endregion

        #region IAssign Members

        /// <summary>
        /// Null until ReadXml finds a Content attribute; a missing one is reported through
        /// ExpectIf.
        /// </summary>
        public string Content { get; set; }

        #endregion
    } // end class Assign
}
