/*
 * Maps a PreviousPort element, which holds a Selected attribute, a DeviceId integer, a Port string
 * and a PhysAddr integer. ReadXml expects the reader on the PreviousPort start tag. It reads
 * Selected from the attributes, then reads children until the element's own end tag. WriteXml
 * writes the element back with Selected first and the children in a fixed order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.Eni
{
    public class PreviousPort : IXmlSerializable   
    {            
        public bool Selected { get; set; }
        public bool SelectedSpecified { get; set; }
        public int DeviceId { get; set; }
        public bool DeviceIdSpecified { get; set; }
        public string Port { get; set; }
        public int PhysAddr { get; set; }
        public bool PhysAddrSpecified { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "PreviousPort");
            // Read while the reader is still on the element, before MoveToAttribute moves it to an
            // attribute, where IsEmptyElement is false.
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

                    case "Selected":
                        // The attribute value must be exactly "1" to give true. Selected="0",
                        // "true" or "" all give false with SelectedSpecified set.
                        this.Selected = reader.ReadContentAsString() == "1";
                        this.SelectedSpecified = true;
                        break;

                    default: 
                        if (reader.Prefix == "xmlns")
                            break;

                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (!isEmptyElement)
            {
                // Each ReadString stops on its child's end tag and the next Read moves past it, so
                // only PreviousPort's own end tag ends the loop. An empty element skips the loop,
                // and fields keep any values from before the call.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (reader.LocalName)
                            {
                                case "DeviceId":
                                    // A repeated DeviceId overwrites the earlier value.
                                    // Non-decimal or out-of-range text raises an exception from
                                    // Int32.Parse.
                                    this.DeviceId = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.DeviceIdSpecified = true;
                                    continue;

                                case "Port":
                                    this.Port = reader.ReadString();
                                    continue;

                                case "PhysAddr":
                                    this.PhysAddr = Int32.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                    this.PhysAddrSpecified = true;
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }


                        // Comments and whitespace between children are passed over. Any other node
                        // type goes to SerializerHelper.UnexpectedNodeType.
                        case XmlNodeType.Comment: continue;
                        case XmlNodeType.Whitespace: continue;

                        default: SerializerHelper.UnexpectedNodeType(reader); continue;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("PreviousPort");


            if (this.SelectedSpecified)
            {
                writer.WriteStartAttribute("Selected");
                writer.WriteValue((this.Selected) ? "1" : "0");
                writer.WriteEndAttribute();
            }

            // Value-typed fields are written only when flagged: DeviceId 3 with DeviceIdSpecified
            // false produces no DeviceId element.
            if (this.DeviceIdSpecified)
                SerializerHelper.WriteElement(writer, "DeviceId", this.DeviceId);

            if (this.Port != null)
                SerializerHelper.WriteElement(writer, "Port", this.Port);

            if (this.PhysAddrSpecified)
                SerializerHelper.WriteElement(writer, "PhysAddr", this.PhysAddr);


            writer.WriteEndElement();
        }
    }
}
