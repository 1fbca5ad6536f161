/*
 * Models one device of a subsystem as a DeviceItem element. It has four attributes (Name,
 * IsSelected, DeviceReference, DeviceCommReference) and two optional child lists: ParameterList of
 * ParameterItem and ModuleList of ModuleItem. Both lists go through SerializerHelper.WriteArray
 * and ReadArray, which are given the wrapper name, the item name and the TCI namespace, and
 * Parameter and Module then handle each item. Subsystem reads this element under the item name
 * "DeviceItem", so that name has to match the one written here.
 */
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    public class Device : IXmlReadable, IXmlWritable
    {
        public string Name { get; set; }
        public bool IsSelected { get; set; }
        public string DeviceReference { get; set; }
        public string DeviceCommReference { get; set; }
        public Parameter[] ParameterList { get; set; }
        public Module[] ModuleList { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DeviceItem", TpfRoot.TciNamespace);

            SerializerHelper.WriteAttribute(writer, "Name", Name);
            SerializerHelper.WriteAttribute(writer, "IsSelected", IsSelected);
            SerializerHelper.WriteAttribute(writer, "DeviceReference", DeviceReference);
            SerializerHelper.WriteAttribute(writer, "DeviceCommReference", DeviceCommReference);
            SerializerHelper.WriteArray(writer, null, "ParameterList", TpfRoot.TciNamespace, ParameterList);
            SerializerHelper.WriteArray(writer, null, "ModuleList", TpfRoot.TciNamespace, ModuleList);

            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceItem", TpfRoot.TciNamespace);
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                // Attributes are visited from last to first; order does not matter because each
                // name sets its own property.
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        // Don't want them.
                        break;

                    case "Name":
                        Name = reader.Value.Intern();
                        break;

                    case "IsSelected":
                        // ReadContentAsBoolean parses the attribute as an XML Schema boolean, so
                        // "true", "false", "1" and "0" are accepted and other text throws; an
                        // absent attribute leaves IsSelected false.
                        IsSelected = reader.ReadContentAsBoolean();
                        break;

                    case "DeviceReference":
                        DeviceReference = reader.Value.Intern();
                        break;

                    case "DeviceCommReference":
                        DeviceCommReference = reader.Value.Intern();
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
                        // The first end tag seen ends this device, which relies on ReadArray
                        // consuming each list wrapper through its own closing tag; otherwise a
                        // wrapper's end tag would end the device early.
                        case XmlNodeType.EndElement:
                            goto done;

                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "ParameterList":
                                    // The item name must equal the element name Parameter.WriteXml
                                    // writes for lists written by this class to read back.
                                    ParameterList = SerializerHelper.ReadArray<Parameter>( reader, "ParameterItem", TpfRoot.TciNamespace );
                                    break;

                                case "ModuleList":
                                    ModuleList = SerializerHelper.ReadArray<Module>( reader, "ModuleItem", TpfRoot.TciNamespace );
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
