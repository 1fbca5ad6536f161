/*
 * Maps a Validate element to Data bytes, a DataMask and an optional Timeout. ReadXml expects the
 * reader on the Validate start tag and decodes both byte fields through the BinHex helper.
 * WriteXml writes the element back with each array when it is not null and Timeout only when
 * TimeoutSpecified is set.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class Validate : IXmlSerializable, IXmlReadable, IXmlWritable   
    {            
        public byte[] Data { get; set; }
        public byte[] DataMask { get; set; }
        public int Timeout { get; set; }
        public bool TimeoutSpecified { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Validate");
            // Read before the attribute loop moves the reader onto an attribute, where
            // IsEmptyElement is false.
            var isEmptyElement = reader.IsEmptyElement;

            //  attributes
            for (var index = reader.AttributeCount - 1; index >= 0; index--)
            {
                reader.MoveToAttribute(index);

                switch (String.Intern(reader.Name))
                {
                    case "xmlns": break;
                    case "xsi:schemaLocation": break;
                    case "xsi:noNamespaceSchemaLocation": break;
                    default: 
                        if (reader.Prefix == "xmlns")
                            break;

                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (!isEmptyElement)
            {
                // The loop ends on Validate's own end tag, and the reader is left there.
                // CommandBase.ReadXml relies on this, since its next Read then moves to the
                // command's next child.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (reader.LocalName)
                            {
                                case "Data":
                                    this.Data = SerializerHelper.ReadElementContentAsBinHex(reader);
                                    continue;

                                case "DataMask":
                                    this.DataMask = SerializerHelper.ReadElementContentAsBinHex(reader);
                                    continue;

                                case "Timeout":
                                    // Int32.Parse with the invariant culture: non-decimal text
                                    // raises FormatException and a value past 2147483647 raises
                                    // OverflowException.
                                    this.Timeout = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.TimeoutSpecified = true;
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }


                        case XmlNodeType.Comment: continue;
                        case XmlNodeType.Whitespace: continue;

                        default: SerializerHelper.UnexpectedNodeType(reader); continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Validate");


            // Data and DataMask are each written when not null, an empty array included, and
            // neither depends on the other.
            if (this.Data != null)
                SerializerHelper.WriteElementBinHex(writer, "Data", this.Data);

            if (this.DataMask != null)
                SerializerHelper.WriteElementBinHex(writer, "DataMask", this.DataMask);

            // A Timeout of 0 is still written when flagged, and any value is dropped when it is
            // not.
            if (this.TimeoutSpecified)
                SerializerHelper.WriteElement(writer, "Timeout", this.Timeout);


            writer.WriteEndElement();
        }
    }
}
