/*
 * Reads an "octetString2" element into strings for WinVT, IEC61131 and the text content. The
 * text's size is never checked, and the class supports only reading.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class OctetString2 : ADataType
    {
        /// <summary>
        /// Raw IEC61131 text, or null when the attribute is absent.
        /// </summary>
        public String IEC61131 { get; set; }
        
        public String WinVT { get; set; }
        
        public String Value { get; set; }
        
        public override System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // The element must be named exactly "octetString2".
            SerializerHelper.Expect(reader, XmlNodeType.Element, "octetString2");
            // Reverse attribute walk. Properties missing from the element are not reset before
            // reading.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "WinVT":
                        WinVT = reader.ReadContentAsString();
                        break;
                    case "IEC61131":
                        IEC61131 = reader.ReadContentAsString();
                        break;
                    default:
                        // Prefixed namespace declarations are ignored. Others that match no case
                        // go to UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Element text is kept as a string; an empty element gives an empty string.
            Value = reader.ReadString();
        }
        
        /// <summary>
        /// Writing always throws NotSupportedException.
        /// </summary>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
}
