/*
 * Reads an "array" XML element into raw attribute strings, a parsed embedded datatype and the
 * element's text. ReadXml fills the object from a reader, and WriteXml refuses to write it back,
 * so the type only works for reading.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class Array : ADataType
    {
        /// <summary>
        /// Dim, MaxDim and the two embedded-string properties keep the attribute text unparsed,
        /// unlike Record, which converts its sizes to numbers. Each stays null when its attribute
        /// is absent.
        /// </summary>
        public String Dim { get; set; }
        
        public String MaxDim { get; set; }
        
        public String EmbeddedStringLength { get; set; }
        
        public String EmbeddedStringCharset { get; set; }
        
        public EmbeddedDatatype EmbeddedDatatype { get; set; }
        
        public String Value { get; set; }
        
        public override System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // The reader must be on the element named "array", as checked through
            // SerializerHelper.Expect, before any attributes are walked.
            SerializerHelper.Expect(reader, XmlNodeType.Element, "array");
            // Attributes are visited from last to first. Each name sets its own property, so the
            // order does not change the result. Properties that are absent from this element keep
            // whatever value they had before the call.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // A switch compares strings by value, so interning the name does not change which
                // case matches.
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "dim":
                        Dim = reader.ReadContentAsString();
                        break;
                    case "maxDim":
                        MaxDim = reader.ReadContentAsString();
                        break;
                    case "embeddedStringLength":
                        EmbeddedStringLength = reader.ReadContentAsString();
                        break;
                    case "embeddedStringCharset":
                        EmbeddedStringCharset = reader.ReadContentAsString();
                        break;
                    case "embeddedDatatype":
                        // This is the only attribute here that is converted rather than kept as
                        // text.
                        this.EmbeddedDatatype = EnumHelper.ParseEmbeddedDatatype(reader.ReadContentAsString());
                        break;
                    default:
                        // Namespace declarations with a prefix, such as xmlns:x, are skipped here,
                        // just as plain xmlns is skipped above. Any other unknown name goes to
                        // SerializerHelper.UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            Value = reader.ReadString();
        }
        
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
}
