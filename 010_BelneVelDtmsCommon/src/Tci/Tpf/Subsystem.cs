/*
 * Describes one SubsystemItem of TpfRoot's SubsystemList: ID, Name and BusCategory attributes and
 * a DeviceList wrapper whose DeviceItem entries are handled by Device. WriteXml emits the
 * attributes and then the wrapper. ReadXml takes the attributes in any order and reads the wrapper
 * through SerializerHelper.ReadArray. The element and item names here are the ones TpfRoot and
 * Device use, so renaming one side breaks round-tripping.
 */
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    public class Subsystem : IXmlReadable, IXmlWritable
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string BusCategory { get; set; }
        /// <summary>
        /// Serialized under the wrapper name "DeviceList", not the property name.
        /// </summary>
        public Device[] Devices { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement( "SubsystemItem", TpfRoot.TciNamespace );

            SerializerHelper.WriteAttribute(writer, "ID", ID);
            SerializerHelper.WriteAttribute(writer, "Name", Name);
            SerializerHelper.WriteAttribute(writer, "BusCategory", BusCategory);
            // The same wrapper and namespace strings appear in ReadXml; both must change together.
            SerializerHelper.WriteArray(writer, null, "DeviceList", TpfRoot.TciNamespace, Devices);

            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect( reader, XmlNodeType.Element, "SubsystemItem", TpfRoot.TciNamespace );
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                // The case order differs from WriteXml, which has no effect because each attribute
                // is matched by name.
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        // Don't want them.
                        break;
                    
                    case "Name":
                        Name = reader.Value.Intern();
                        break;
                    
                    case "ID":
                        ID = reader.Value.Intern();
                        break;

                    case "BusCategory":
                        BusCategory = reader.Value.Intern();
                        break;

                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            // Taken as this element's end, so a DeviceList wrapper must be
                            // consumed through its own closing tag by ReadArray.
                            goto done;

                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "DeviceList":
                                    // A second DeviceList wrapper would replace the devices read
                                    // from the first rather than add to them.
                                    Devices = SerializerHelper.ReadArray<Device>( reader, "DeviceItem", TpfRoot.TciNamespace );
                                    break;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                            break;

                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        done:;
        }
    }
}
