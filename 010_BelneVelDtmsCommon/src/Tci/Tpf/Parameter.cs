/*
 * Represents one ParameterItem, a name and value pair kept as two string attributes in the TCI
 * namespace. The same type serves the parameter lists of Device, Module and Submodule. Each of
 * them reads it through SerializerHelper.ReadArray with the item name "ParameterItem", so that
 * name must match the one written here.
 */
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    public class Parameter : IXmlReadable, IXmlWritable
    {
        public string Name { get; set; }
        /// <summary>
        /// Kept as raw text; no type conversion happens in either direction.
        /// </summary>
        public string Value { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ParameterItem", TpfRoot.TciNamespace);

            SerializerHelper.WriteAttribute(writer, "Name", Name);
            SerializerHelper.WriteAttribute(writer, "Value", Value);

            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ParameterItem", TpfRoot.TciNamespace);
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                // Matched by full name, so a namespace-prefixed Name or Value attribute is
                // reported as unexpected rather than stored.
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        // Don't want them.
                        break;

                    case "Name":
                        Name = reader.Value.Intern();
                        break;

                    case "Value":
                        Value = reader.Value.Intern();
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
                        // Stops on the first end tag; ParameterItem has no children of its own, so
                        // the loop only has to skip comments and whitespace before it.
                        case XmlNodeType.EndElement:
                            goto done;

                        case XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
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
