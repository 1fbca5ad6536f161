/*
 * Parses the top-level configuration element and its Master section from an XmlReader into plain
 * objects. ConfigurationRoot reads its own element. For each known child, it either builds a
 * sub-object and passes it the reader (LandaliaEtherCatDevices, Master, Slaves) or lets
 * SerializerHelper fill an array or a byte buffer. Each ReadXml relies on its child readers
 * consuming their own content before the parent's loop looks for its end tag. Unknown attributes,
 * elements and node types go to SerializerHelper's Unexpected methods. Properties whose elements
 * are absent stay null.
 */
using System.Xml;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    internal class ConfigurationRoot : IXmlReadable
    {
        #region IXmlReadable Members

        /// <summary>
        /// The reader must be on the configuration start element. On return it sits on that
        /// element's end tag, or, for an empty element, still on the element or one of its
        /// attributes.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "configuration", string.Empty);

            // Read before moving to the attributes, because IsEmptyElement reports false while the
            // reader is on an attribute node. Reading it later would make an empty element look
            // open, and the loop would read into its siblings.
            bool isEmptyElement = reader.IsEmptyElement;
            // Every attribute other than a default or prefixed namespace declaration is reported.
            // Walking backwards does not change which attributes are reported.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            // From an attribute position, the first Read moves to the first node inside the
            // element.
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    // The first end tag met ends the loop. That is this element's own end tag only
                    // because each child handler leaves the reader on the last node of its child,
                    // which the next Read steps past.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "LandaliaEtherCatDevices":
                                    LandaliaEtherCatDevices = new LandaliaEtherCatDevices();
                                    LandaliaEtherCatDevices.ReadXml(reader);
                                    break;

                                case "EtherCatSegments":
                                    // Segment, register, device type and preferred connection
                                    // lists are filled by SerializerHelper.ReadArray from the
                                    // named item elements. A repeated wrapper element replaces the
                                    // earlier array rather than adding to it.
                                    Segments = SerializerHelper.ReadArray<EtherCatSegment>(reader, "EtherCatSegment", null);
                                    break;

                                case "Master":
                                    Master = new Master();
                                    Master.ReadXml(reader);
                                    break;

                                case "Slaves":
                                    Slaves = new Slaves();
                                    Slaves.ReadXml(reader);
                                    break;

                                case "Destination":
                                    // Destination, Source and EtherType are read as BinHex element
                                    // content into raw byte arrays, with no length check here.
                                    Destination = SerializerHelper.ReadElementContentAsBinHex(reader);
                                    break;

                                case "Source":
                                    Source = SerializerHelper.ReadElementContentAsBinHex(reader);
                                    break;

                                case "EtherType":
                                    EtherType = SerializerHelper.ReadElementContentAsBinHex(reader);
                                    break;

                                case "EtherCatSlaveRegisters":
                                    SlaveRegisters = SerializerHelper.ReadArray<EtherCatSlaveRegister>(reader, "EtherCatSlaveRegister", null);
                                    break;

                                case "EtherCatDeviceTypes":
                                    DeviceTypes = SerializerHelper.ReadArray<EtherCatDeviceType>(reader, "EtherCatDeviceType", null);
                                    break;

                                case "EtherCatPreferredConnections":
                                    PreferredConnections = SerializerHelper.ReadArray<EtherCatPreferredConnection>(reader, "EtherCatPreferredConnection", null);
                                    break;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;

                        // Comments and whitespace between children are ignored; text, CDATA and
                        // other node types are reported.
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every property is null until its element is read, so callers must handle absent
        /// sections.
        /// </summary>
        public EtherCatSegment[] Segments { get; set; }
        public LandaliaEtherCatDevices LandaliaEtherCatDevices { get; set; }
        public Master Master { get; set; }
        public Slaves Slaves { get; set; }
        public byte[] Destination { get; set; }
        public byte[] Source { get; set; }
        public byte[] EtherType { get; set; }
        public EtherCatSlaveRegister[] SlaveRegisters { get; set; }
        public EtherCatDeviceType[] DeviceTypes { get; set; }
        public EtherCatPreferredConnection[] PreferredConnections { get; set; }
        #endregion
    }

    internal class Master : IXmlReadable
    {
        #region IXmlReadable Members

        /// <summary>
        /// Same scheme as the root: attributes other than namespace declarations are reported, and
        /// children are dispatched by local name until the first end tag.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Master");

            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "InitCommands":
                                    InitCommands = SerializerHelper.ReadArray<Xml.EtherCatNetworkInformation.InitCommand>(reader, "InitCmd",
                                        null);
                                    break;

                                // Input and output lists use the same item name, Variable; only
                                // the wrapper element decides which property is filled.
                                case "InputVariables":
                                    InputVariables = SerializerHelper.ReadArray<Xml.EtherCatNetworkInformation.Variable>(reader, "Variable",
                                        null);
                                    break;

                                case "OutputVariables":
                                    OutputVariables = SerializerHelper.ReadArray<Xml.EtherCatNetworkInformation.Variable>(reader, "Variable",
                                        null);
                                    break;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;

                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        #endregion

        #region Properties
        public Xml.EtherCatNetworkInformation.InitCommand[] InitCommands { get; set; }
        public Xml.EtherCatNetworkInformation.Variable[] InputVariables { get; set; }
        public Xml.EtherCatNetworkInformation.Variable[] OutputVariables { get; set; }
        #endregion
    }
}
