/*
 * Reads and writes a ConformanceClass element in the TCI namespace: a Name attribute plus any
 * number of OptionalFeature children, each read and written by OptionalFeature itself. WriteXml
 * emits the features in array order, and ReadXml collects them in document order into a new array,
 * so a round trip keeps their order.
 */
using System.Collections.Generic;
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    public class ConformanceClass : IXmlReadable, IXmlWritable
    {
        public string Name { get; set; }
        public OptionalFeature[] OptionalFeatures { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            // The namespace here must stay the same as in ReadXml's Expect call; TpfRoot picks
            // this element out by local name alone.
            writer.WriteStartElement("ConformanceClass", TpfRoot.TciNamespace);

            SerializerHelper.WriteAttribute(writer, "Name", Name);

            // A null array and an empty one both leave the element with no content, so it is
            // written self-closing and reads back with OptionalFeatures null.
            if (OptionalFeatures != null)
                foreach (var optionalFeature in OptionalFeatures)
                    optionalFeature.WriteXml(writer);

            writer.WriteEndElement();

        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ConformanceClass", TpfRoot.TciNamespace);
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

                    default:
                        if (reader.Prefix != "xmlns")
                            SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }

            if (!isEmptyElement)
            {
                var optionalFeatures = new List<OptionalFeature>();

                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            goto done;

                        case XmlNodeType.Element:
                            // Children are matched by local name only; the namespace is left to
                            // OptionalFeature's own Expect call.
                            switch (reader.LocalName)
                            {
                                case "OptionalFeature":
                                    var optionalFeature = new OptionalFeature();
                                    optionalFeature.ReadXml(reader);
                                    optionalFeatures.Add(optionalFeature);
                                    break;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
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

            // Reached both from the end tag and when Read runs out of input, so the features
            // collected so far are kept either way.
            done:;
                OptionalFeatures = optionalFeatures.ToArray();
            }
        }
    }
}
