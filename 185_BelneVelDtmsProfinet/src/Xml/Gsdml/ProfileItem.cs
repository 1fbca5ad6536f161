/*
 * Reads a ProfileItem element, keeping its optional ProfileName and Class attributes as interned
 * strings and accepting no child elements. Nothing is required, so a missing attribute leaves its
 * property unchanged.
 */
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class ProfileItem : IXmlReadable
    {
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ProfileItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            // Kept before the attribute loop because IsEmptyElement becomes false once the reader
            // is on an attribute.
            var empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount; i > 0; i--)
            {
                reader.MoveToAttribute(i - 1);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "ProfileName":
                        // Interning makes equal profile names across many items share one string
                        // instance.
                        this.ProfileName = string.Intern(reader.ReadContentAsString());
                        continue;
                    case "Class":
                        this.Class = string.Intern(reader.ReadContentAsString());
                        continue;
                }
                // Prefixed xmlns:x declarations reach this point unmatched by the switch and are
                // let through by this test.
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
                            switch (reader.LocalName)
                            {
                                // The only case is default, so any child element is handed to
                                // UnexpectedElement.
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

        #region Properties

        /// <summary>
        /// Null when the Class attribute is absent from a newly created item.
        /// </summary>
        public string Class { get; set; }

        public string ProfileName { get; set; }
        #endregion

    }
}
