using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema
{
    [Serializable]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class FDTChannelType : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public FDTChannelType()
        {
        }

        public string fdt_nodeId { get; set; }

        public Guid gatewayBusCategory { get; set; }

        public bool gatewayBusCategorySpecified { get; set; }

        public statusChannelType statusChannelType { get; set; }

        public bool statusChannelTypeSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDTChannelType", "x-schema:FDTProfinetIOChannelParameterSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "gatewayBusCategory":
                        gatewayBusCategory = new Guid(string.Intern(reader.Value));
                        gatewayBusCategorySpecified = true;
                        continue;
                    case "statusChannelType":
                        this.statusChannelType = EnumerationHelper.ParsestatusChannelType(string.Intern(reader.Value));
                        statusChannelTypeSpecified = true;
                        continue;
                }
                if (reader.Prefix == "xmlns") continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    var nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement) break;
                    switch (nodeType)
                    {
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.Element:
                            if (reader.LocalName == "VersionInformation")
                            {
                                fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation();
                                fdt_VersionInformation.ReadXml(reader);
                                continue;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(fdt_VersionInformation == null, "VersionInformation");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FDTChannelType", "x-schema:FDTProfinetIOChannelParameterSchema.xml");
            if (fdt_nodeId != null) writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            if (gatewayBusCategorySpecified) writer.WriteAttributeString("gatewayBusCategory", null, gatewayBusCategory.ToString());
            if (statusChannelTypeSpecified) writer.WriteAttributeString("statusChannelType", null, EnumerationHelper.ToString(this.statusChannelType));
            if (fdt_VersionInformation != null) fdt_VersionInformation.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
