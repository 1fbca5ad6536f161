/*
 * Reads and writes a Validate element that holds binary Data and DataMask values and an integer
 * Timeout. ReadXml accepts no attributes other than namespace declarations and reads the child
 * elements in any order. It skips comments and whitespace and reports anything else through
 * SerializerHelper; Timeout is the only required child. WriteXml always writes the three children
 * in a fixed order.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    using BelneVel.Dtms.Common;
    using System.Xml;

    internal class Validate
    {
        public byte[] Data { get; set; }

        public byte[] DataMask { get; set; }

        public int Timeout { get; set; }

        public void ReadXml(XmlReader reader)
        {
            // Read before the attributes are visited, because once the reader moves to an
            // attribute, IsEmptyElement no longer describes the element.
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if (!((reader.Name == "xmlns") || (reader.Prefix == "xmlns")))
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            // Resetting first means that a Data or DataMask element missing from the input leaves
            // null rather than an earlier value. Timeout is not reset; timeoutSpecified tracks
            // whether it was read.
            Data = null;
            DataMask = null;
            bool timeoutSpecified = false;
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    // The loop stops at the Validate end tag and leaves the reader on it.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                        {
                            string localName = reader.LocalName;
                            if (localName == "Data")
                            {
                                Data = SerializerHelper.ReadElementContentAsBinHex(reader);
                                // These reads stop on the element's end tag, which the loop's Read
                                // steps past.
                                continue;
                            }
                            if (localName == "DataMask")
                            {
                                DataMask = SerializerHelper.ReadElementContentAsBinHex(reader);
                                continue;
                            }
                            if (localName == "Timeout")
                            {
                                // XmlConvert.ToInt32 throws when the text is not a valid 32-bit
                                // integer.
                                Timeout = XmlConvert.ToInt32(reader.ReadString());
                                timeoutSpecified = true;
                                continue;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            continue;
                        }
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                    }
                    SerializerHelper.UnexpectedNodeType(reader);
                }
            }
            if (!timeoutSpecified)
            {
                SerializerHelper.ExpectElement("Timeout");
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Validate");
            SerializerHelper.WriteElementBinHex(writer, "Data", Data);
            SerializerHelper.WriteElementBinHex(writer, "DataMask", DataMask);
            SerializerHelper.WriteElement(writer, "Timeout", Timeout);
            writer.WriteEndElement();
        }
    }
}
