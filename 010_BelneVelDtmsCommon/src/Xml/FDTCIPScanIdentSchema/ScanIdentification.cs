/*
 * Maps one ScanIdentification element: an optional configuredState attribute plus child elements
 * for a communication error, the bus protocol identification and the CIP device data. ReadXml
 * dispatches each child by local name to a fresh object of the matching type. It then requires
 * IdBusProtocol and CIPDevice, while CommunicationError may be absent. WriteXml emits the optional
 * attribute, then whichever children are set, in the order CommunicationError, IdBusProtocol,
 * CIPDevice.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System;

namespace BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema
{
    [Serializable, GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ScanIdentification : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public configuredState configuredState { get; set; }

        /// <summary>
        /// True only after ReadXml saw the attribute or when a caller sets it. While it is false,
        /// WriteXml leaves configuredState out.
        /// </summary>
        public bool configuredStateSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }

        public IdBusProtocol IdBusProtocol { get; set; }

        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPDevice cip_CIPDevice { get; set; }

        public XmlSchema GetSchema() => 
            null;

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ScanIdentification", "x-schema:FDTCIPScanIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                string attributeName = string.Intern(reader.Name);
                if (attributeName != null)
                {
                    if (!(attributeName == "xmlns"))
                    {
                        if (attributeName == "configuredState")
                        {
                            // Text outside the four configuredState names makes
                            // ParseconfiguredState throw InvalidOperationException.
                            this.configuredState = BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema.EnumerationHelper.ParseconfiguredState(string.Intern(reader.Value));
                            this.configuredStateSpecified = true;
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                if (!(reader.Prefix == "xmlns"))
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    // Element, Comment and Whitespace each continue the loop. Any other node type,
                    // such as text, drops out of the switch to UnexpectedNodeType.
                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            // Children may come in any order on read, and a repeated child
                            // replaces the one read before it. The namespace is not compared here;
                            // for IdBusProtocol, that class's own ReadXml checks it.
                            switch (reader.LocalName)
                            {
                                case "CommunicationError":
                                    this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
                                    break;
                                case "IdBusProtocol":
                                    this.IdBusProtocol = new IdBusProtocol();
                                    this.IdBusProtocol.ReadXml(reader);
                                    break;
                                case "CIPDevice":
                                    this.cip_CIPDevice = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPDevice();
                                    this.cip_CIPDevice.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            continue;
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                    }
                    SerializerHelper.UnexpectedNodeType(reader);
                }
            }
            // Each call receives true when its required child was never read, whatever the order
            // of the children.
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
            SerializerHelper.ExpectElement(this.cip_CIPDevice == null, "CIPDevice");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ScanIdentification", "x-schema:FDTCIPScanIdentSchema.xml");
            if (this.configuredStateSpecified)
            {
                writer.WriteAttributeString("configuredState", null, BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema.EnumerationHelper.ToString(this.configuredState));
            }
            // A null child is skipped, so a ScanIdentification without IdBusProtocol or CIPDevice
            // still writes. Reading that output back passes true to the ExpectElement calls above.
            if (this.fdt_CommunicationError != null)
            {
                this.fdt_CommunicationError.WriteXml(writer);
            }
            if (this.IdBusProtocol != null)
            {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.cip_CIPDevice != null)
            {
                this.cip_CIPDevice.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
