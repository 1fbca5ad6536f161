/*
 * Reads an "octetString" element: its length attribute is converted to an unsigned number and its
 * text is kept as Value. This variant has no WinVT or IEC61131 attributes, and it cannot be
 * written.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class OctetString : ADataType
    {
        /// <summary>
        /// Stays 0 when the length attribute is missing, so an absent length cannot be told apart
        /// from length="0".
        /// </summary>
        public UInt32 Length { get; set; }
        
        public String Value { get; set; }
        
        public override System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // The element must be named exactly "octetString", with a capital S.
            SerializerHelper.Expect(reader, XmlNodeType.Element, "octetString");
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": continue;
                    case "length":
                        // Only this attribute is converted to a number, through
                        // SerializerHelper.ReadContentAsUInt.
                        Length = SerializerHelper.ReadContentAsUInt(reader);
                        break;
                    default:
                        // xmlns-prefixed declarations are skipped. Other names, including WinVT,
                        // go to UnexpectedAttribute.
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            // The text is stored unchanged, and nothing compares its size with Length.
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
