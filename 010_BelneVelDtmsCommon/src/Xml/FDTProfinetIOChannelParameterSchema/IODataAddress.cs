using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema
{
    [Serializable]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class IODataAddress : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public IODataAddress()
        {
        }

        public string fdt_nodeId { get; set; }

        public uint bitOffset { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "IODataAddress", "x-schema:FDTProfinetIOChannelParameterSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            var bitOffsetReceived = false;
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
                    case "bitOffset":
                        bitOffset = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        bitOffsetReceived = true;
                        continue;
                }
                if (reader.Prefix == "xmlns") continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!bitOffsetReceived, "bitOffset");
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
                            switch (reader.LocalName)
                            {
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("IODataAddress", "x-schema:FDTProfinetIOChannelParameterSchema.xml");
            if (fdt_nodeId != null) writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            writer.WriteAttributeString("bitOffset", null, bitOffset.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
}
