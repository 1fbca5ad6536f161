/*
 * Reads a "bitstring64" element into three strings: WinVT, IEC61131 and the element text. The
 * class supports reading only, and no attribute or value is converted or range-checked.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class Bitstring64 : ADataType
    {
        public String IEC61131 { get; set; }
        
        /// <summary>
        /// Raw WinVT text, left null when the attribute does not appear.
        /// </summary>
        public String WinVT { get; set; }
        
        public String Value { get; set; }
        
        public override System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // The element must be named exactly "bitstring64"; names are case-sensitive.
            SerializerHelper.Expect(reader, XmlNodeType.Element, "bitstring64");
            // Visits attributes last to first. Any property not named on this element keeps its
            // previous value.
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
                        // Prefixed namespace declarations are passed over. Every other unmatched
                        // attribute is handed to UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // The text content is taken as is. For example, "0xFF" stays the string "0xFF".
            Value = reader.ReadString();
        }
        
        /// <summary>
        /// Always throws, so this type cannot be written back to XML.
        /// </summary>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
}
