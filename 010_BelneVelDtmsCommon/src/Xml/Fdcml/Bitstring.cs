/*
 * Maps a "bitstring" XML element onto three strings: the WinVT and IEC61131 attribute values, and
 * the element text. Only reading works, and none of the values is parsed or checked.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class Bitstring : ADataType
    {
        /// <summary>
        /// Holds the raw IEC61131 attribute text, or null when the attribute is absent.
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
            SerializerHelper.Expect(reader, XmlNodeType.Element, "bitstring");
            // Reverse order is harmless, because each recognised attribute sets a different
            // property.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    // This continue jumps straight to the next attribute, which has the same
                    // effect as break would here.
                    case "xmlns": continue;
                    case "WinVT":
                        WinVT = reader.ReadContentAsString();
                        break;
                    case "IEC61131":
                        IEC61131 = reader.ReadContentAsString();
                        break;
                    default:
                        // Skips xmlns:prefix declarations. Any other name reaches
                        // UnexpectedAttribute, including WinVT in a different case, because the
                        // match is case-sensitive.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // The element text is stored verbatim, with no bit-level parsing.
            Value = reader.ReadString();
        }
        
        /// <summary>
        /// Any attempt to serialize this type throws NotSupportedException.
        /// </summary>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
}
