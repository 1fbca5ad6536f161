/*
 * Describes a SubmoduleItem, the innermost level under Device and Module: a Name, a
 * SubmoduleReference and an optional ParameterList of ParameterItem entries. Module reads it
 * through SerializerHelper.ReadArray with the item name "SubmoduleItem", and WriteXml emits it
 * under that same name in the TCI namespace. Parameter reads and writes the parameter entries
 * themselves.
 */
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    public class Submodule : IXmlReadable, IXmlWritable
    {
        public string Name { get; set; }
        public bool IsSelected { get; set; }
        public string SubmoduleReference { get; set; }
        public Parameter[] ParameterList { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SubmoduleItem", TpfRoot.TciNamespace);
            SerializerHelper.WriteAttribute(writer, "Name", Name);
            SerializerHelper.WriteAttribute(writer, "SubmoduleReference", SubmoduleReference);
            // The wrapper is written inside SubmoduleItem after both attributes, since XmlWriter
            // needs attributes written before any child content.
            SerializerHelper.WriteArray(writer, null, "ParameterList", TpfRoot.TciNamespace, ParameterList);

            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "SubmoduleItem", TpfRoot.TciNamespace);
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                // Only Name and SubmoduleReference are stored; every other attribute except
                // namespace declarations goes to UnexpectedAttribute.
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        // Don't want them.
                        break;

                    case "Name":
                        Name = reader.Value.Intern();
                        break;

                    case "SubmoduleReference":
                        SubmoduleReference = reader.Value.Intern();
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
                        // Stops at the first end tag, so ReadArray must consume the ParameterList
                        // wrapper through its closing tag for this element's own end to be the one
                        // found.
                        case XmlNodeType.EndElement:
                            goto done;

                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "ParameterList":
                                    // The item name passed here is "ParameterItem", as
                                    // Parameter.ReadXml expects.
                                    ParameterList = SerializerHelper.ReadArray<Parameter>( reader, "ParameterItem", TpfRoot.TciNamespace );
                                    break;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    // Behaves the same as the break below, as the loop body ends
                                    // after the switch.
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
