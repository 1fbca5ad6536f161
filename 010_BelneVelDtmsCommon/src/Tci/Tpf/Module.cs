/*
 * Models a ModuleItem: a named, selectable module with a ModuleReference, an optional
 * ParameterList of ParameterItem entries and an optional SubmoduleList of SubmoduleItem entries.
 * It sits between Device, which reads it through ReadArray under the item name "ModuleItem", and
 * Submodule, which it reads the same way. Parameter handles the parameter entries at both levels.
 */
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    public class Module : IXmlReadable, IXmlWritable
    {
        public string Name { get; set; }
        public bool IsSelected { get; set; }
        public string ModuleReference { get; set; }
        public Parameter[] ParameterList { get; set; }
        public Submodule[] SubmoduleList { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ModuleItem", TpfRoot.TciNamespace);

            SerializerHelper.WriteAttribute(writer, "Name", Name);
            // The value passed is a bool; whatever text the helper produces for it must be one
            // that ReadContentAsBoolean accepts in ReadXml.
            SerializerHelper.WriteAttribute(writer, "IsSelected", IsSelected);
            SerializerHelper.WriteAttribute(writer, "ModuleReference", ModuleReference);
            SerializerHelper.WriteArray(writer, null, "ParameterList", TpfRoot.TciNamespace, ParameterList);
            SerializerHelper.WriteArray(writer, null, "SubmoduleList", TpfRoot.TciNamespace, SubmoduleList);

            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ModuleItem", TpfRoot.TciNamespace);
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        // Don't want them.
                        break;

                    case "Name":
                        Name = reader.Value.Intern();
                        break;

                    case "IsSelected":
                        // Parses "true", "false", "1" or "0" and throws on other text; with no
                        // attribute, IsSelected stays false.
                        IsSelected = reader.ReadContentAsBoolean();
                        break;

                    case "ModuleReference":
                        ModuleReference = reader.Value.Intern();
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
                        // Stops at the first end tag, so it relies on ReadArray leaving the reader
                        // on each wrapper's own closing tag rather than before it.
                        case XmlNodeType.EndElement:
                            goto done;

                        case XmlNodeType.Element:
                            // Each wrapper goes to ReadArray with the item name Parameter or
                            // Submodule writes; if a wrapper appears twice, the later list
                            // replaces the earlier.
                            switch (reader.LocalName)
                            {
                                case "ParameterList":
                                    ParameterList = SerializerHelper.ReadArray<Parameter>( reader, "ParameterItem", TpfRoot.TciNamespace );
                                    break;

                                case "SubmoduleList":
                                    SubmoduleList = SerializerHelper.ReadArray<Submodule>( reader, "SubmoduleItem", TpfRoot.TciNamespace );
                                    break;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    // Same effect as break here, since nothing follows the switch
                                    // in the loop body.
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
