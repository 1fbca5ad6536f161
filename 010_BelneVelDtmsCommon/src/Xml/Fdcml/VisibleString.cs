/*
 * Reads a "visibleString" element: a numeric maxLen, the charSet, xml:lang, WinVT and IEC61131
 * attributes, and the element text. Only maxLen is converted to a number; everything else stays as
 * raw text, and writing back to XML is not supported.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class VisibleString : ADataType
    {
        /// <summary>
        /// Stays 0 when maxLen is absent. Nothing compares it with the length of Value, so longer
        /// text is still accepted.
        /// </summary>
        public UInt32 MaxLen { get; set; }
        
        public String CharSet { get; set; }
        
        /// <summary>
        /// Filled from the xml:lang attribute, or null when that attribute is absent.
        /// </summary>
        public String XmlLanguage { get; set; }
        
        public String IEC61131 { get; set; }
        
        public String WinVT { get; set; }
        
        public String Value { get; set; }
        
        public override System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // The element must be named exactly "visibleString".
            SerializerHelper.Expect(reader, XmlNodeType.Element, "visibleString");
            // Walks attributes from last to first. Each case targets a separate property, and
            // properties that the element does not name keep their earlier values.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "maxLen":
                        MaxLen = SerializerHelper.ReadContentAsUInt(reader);
                        break;
                    case "charSet":
                        CharSet = reader.ReadContentAsString();
                        break;
                    // The case matches on the full prefixed name, so this attribute is recognised
                    // only when it is written as xml:lang.
                    case "xml:lang":
                        XmlLanguage = reader.ReadContentAsString();
                        break;
                    case "WinVT":
                        WinVT = reader.ReadContentAsString();
                        break;
                    case "IEC61131":
                        IEC61131 = reader.ReadContentAsString();
                        break;
                    default:
                        // Only xmlns-prefixed declarations are skipped, so other xml: attributes
                        // such as xml:space go to UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // The element text is stored verbatim, whatever MaxLen says.
            Value = reader.ReadString();
        }
        
        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
}
