/*
 * Reads a "record" element: three unsigned counts and a format string from its attributes, and the
 * element text as Value. The counts are converted to numbers, while the format and the value stay
 * text; writing back to XML is not supported.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class Record : ADataType
    {
        /// <summary>
        /// The numeric properties default to 0 when their attribute is missing, so an absent
        /// elements attribute looks the same as elements="0".
        /// </summary>
        public UInt32 Elements { get; set; }
        
        /// <summary>
        /// The property keeps the spelling of the attribute it is read from, "maxElments", so an
        /// attribute spelled "maxElements" would be rejected as unexpected.
        /// </summary>
        public UInt32 MaxElments { get; set; }
        
        public UInt32 OctetLength { get; set; }
        
        public String Format { get; set; }
        
        public String Value { get; set; }
        
        public override System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // The element must be named exactly "record".
            SerializerHelper.Expect(reader, XmlNodeType.Element, "record");
            // Attributes are visited last to first. Each one maps to a separate property, so the
            // order does not matter.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "maxElments":
                        // The numeric attributes go through SerializerHelper.ReadContentAsUInt
                        // instead of being kept as strings.
                        MaxElments = SerializerHelper.ReadContentAsUInt(reader);
                        break;
                    case "elements":
                        Elements = SerializerHelper.ReadContentAsUInt(reader);
                        break;
                    case "octetLength":
                        OctetLength = SerializerHelper.ReadContentAsUInt(reader);
                        break;
                    case "format":
                        // Format is kept as raw text, or null if the attribute is absent.
                        Format = reader.ReadContentAsString();
                        break;
                    default:
                        // Skips prefixed namespace declarations. Anything else unmatched goes to
                        // UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // Nothing compares the element text with Elements or OctetLength; it is stored as
            // read.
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
