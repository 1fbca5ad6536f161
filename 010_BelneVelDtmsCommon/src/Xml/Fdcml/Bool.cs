/*
 * Reads a "bool" element into its IEC61131 attribute text and the element text. Unlike the numeric
 * types it has no WinVT attribute, so a WinVT attribute here is treated as unexpected.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class Bool : ADataType
    {
        /// <summary>
        /// Holds the raw IEC61131 text, or null when the attribute is absent.
        /// </summary>
        public String IEC61131 { get; set; }
        
        public String Value { get; set; }
        
        public override System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // Only an element named exactly "bool" is expected.
            SerializerHelper.Expect(reader, XmlNodeType.Element, "bool");
            // Walks the attributes in reverse. Only IEC61131 and namespace declarations are
            // recognised.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "IEC61131":
                        IEC61131 = reader.ReadContentAsString();
                        break;
                    default:
                        // Prefixed xmlns declarations are ignored. Everything else, including
                        // WinVT, goes to UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // The text is kept as a string, so "true" and "1" are not normalised to one value.
            Value = reader.ReadString();
        }
        
        /// <summary>
        /// Serialization always throws NotSupportedException.
        /// </summary>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
}
