using BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Common.Xml.LANDALIADeviceNetDTMParameterSchema;

namespace BelneVel.Dtms.Common.Xml.DTMParameterSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class UserDefinedBus : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        /**
        <summary>
        Gets or sets the EtherCAT.
        </summary>
        */
        public EtherCAT ecat_EtherCAT { get; set; }

        /**
        <summary>
        Gets or sets the EtherCatExtension bus.
        </summary>
        */
        public EtherCatExtensionBus EtherCatExtensionBus { get; set; }

        /**
        <summary>
        Gets or sets the ProfinetIO Device list.
        </summary>
        */
        public DeviceList pnio_DeviceList { get; set; }

        /**
        <summary>
        Gets or sets the DeviceNet element.
        </summary>
        */
        public LANDALIADeviceNet cip_LANDALIADeviceNet { get; set; }

        /**
        <summary>
        Gets or sets the CipNode element.
        </summary>
        */
        public CIPNode cip_Node { get; set; }

        /**
        <summary>
        Method for IXmlSerializable.GetSchema
        </summary>
        */
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Style", "IDE0060:Remove unused parameter", Justification = "Interface Method.")]
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Read an instance XML.
        /// </summary>
        /// <param name="reader">The XMLReader.</param>
        /// <exception cref="SerializerException">Reader is not currently at an element start or unexpected attribute, element or content.</exception>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "UserDefinedBus", "x-schema:DTMParameterSchema.xml");
            System.Boolean isEmpty = reader.IsEmptyElement;
            for (System.Int32 attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                }

                if (reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
            }

            if (isEmpty) { return; }

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "EtherCAT":
                                this.ecat_EtherCAT = new EtherCAT();
                                this.ecat_EtherCAT.ReadXml(reader);
                                continue;
                            case "EtherCatExtensionBus":
                                this.EtherCatExtensionBus = new EtherCatExtensionBus();
                                this.EtherCatExtensionBus.ReadXml(reader);
                                continue;
                            case "DeviceList":
                                this.pnio_DeviceList = new DeviceList();
                                this.pnio_DeviceList.ReadXml(reader);
                                continue;
                            case "LANDALIADeviceNet":
                                this.cip_LANDALIADeviceNet = new LANDALIADeviceNet();
                                this.cip_LANDALIADeviceNet.ReadXml(reader);
                                continue;
                            case "CIPNode":
                                this.cip_Node = new CIPNode();
                                this.cip_Node.ReadXml(reader);
                                continue;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                continue;
                        }
                    case System.Xml.XmlNodeType.Comment:
                    case System.Xml.XmlNodeType.Whitespace:
                        continue;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        continue;

                }
            }
        }

        /// <summary>
        /// Write this instance as XML.
        /// </summary>
        /// <param name="writer">The XMLWriter.</param>
        /// <exception cref="SerializerException">Unable to serialize instance of type.</exception>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("UserDefinedBus", "x-schema:DTMParameterSchema.xml");
            this.ecat_EtherCAT?.WriteXml(writer);
            this.EtherCatExtensionBus?.WriteXml(writer);
            this.pnio_DeviceList?.WriteXml(writer);
            this.cip_LANDALIADeviceNet?.WriteXml(writer);
            this.cip_Node?.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
