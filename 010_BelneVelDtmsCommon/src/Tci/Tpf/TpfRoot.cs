/*
 * Reads and writes the whole TPF document rooted at InvocationInterface, handing each section to
 * its own type: DocumentInfo, ConformanceClass, General and the SubsystemList. The Subsystem items
 * in that list in turn hold devices, modules, submodules and parameters. WriteXml emits the
 * sections in a fixed order and skips any null single section, while ReadXml accepts them in any
 * order and leaves absent ones null. TciNamespace is the namespace of every TPF element in this
 * tree except DocumentInfo.
 */
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Tpf
{
    /// <summary>
    /// Represents the root element InvocationInterface.
    /// </summary>
    public class TpfRoot : IXmlWritable, IXmlReadable
    {
        /// <summary>
        /// Being const, the value is copied into every assembly that uses it, so changing it needs
        /// those assemblies rebuilt as well.
        /// </summary>
        public const string TciNamespace = "http://www.profibus.com/TCI/2006/03/TPF";

        public DocumentInfo DocumentInfo { get; set; }
        public ConformanceClass ConformanceClass { get; set; }
        public General General { get; set; }
        public Subsystem[] Subsystems { get; set; }

        #region Methods: IXmlWritable/IXmlReadable
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement( "InvocationInterface", TciNamespace );

            if (DocumentInfo != null)
                DocumentInfo.WriteXml(writer);

            if (ConformanceClass != null)
                ConformanceClass.WriteXml(writer);

            if (General != null)
                General.WriteXml(writer);

            // Unlike the three sections above, the subsystem list is passed to WriteArray even
            // when null.
            SerializerHelper.WriteArray(writer, null, "SubsystemList", TciNamespace, Subsystems);

            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "InvocationInterface", TciNamespace);
            var isEmptyElement = reader.IsEmptyElement;

            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;

                    default:
                        // Attributes with the xsi prefix, such as a schema location on the root,
                        // are accepted without being reported.
                        if (reader.Prefix != "xmlns" && reader.Prefix != "xsi")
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
                            // The first end tag seen is taken as the root's, so each section
                            // reader must leave the reader on its own closing tag.
                            goto done;

                        case XmlNodeType.Element:
                            // Sections are dispatched on local name only; each section's ReadXml
                            // passes its own expected name and namespace to Expect.
                            switch (reader.LocalName)
                            {
                                case "DocumentInfo":
                                    // A repeated section replaces the earlier one, since a new
                                    // object is assigned each time.
                                    DocumentInfo = new DocumentInfo();
                                    DocumentInfo.ReadXml(reader);
                                    break;

                                case "ConformanceClass":
                                    ConformanceClass = new ConformanceClass();
                                    ConformanceClass.ReadXml(reader);
                                    break;

                                case "General":
                                    General = new General();
                                    General.ReadXml(reader);
                                    break;

                                case "SubsystemList":
                                    Subsystems = SerializerHelper.ReadArray<Subsystem>( reader, "SubsystemItem", TciNamespace );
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
        #endregion

        
    }
}
