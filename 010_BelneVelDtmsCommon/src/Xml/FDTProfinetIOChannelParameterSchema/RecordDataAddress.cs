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
    public class RecordDataAddress : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public RecordDataAddress()
        {
        }

        public string fdt_nodeId { get; set; }

        public ushort index { get; set; }

        public uint bitOffset { get; set; }

        public uint byteOffset { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "RecordDataAddress", "x-schema:FDTProfinetIOChannelParameterSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            var indexReceived = false;
            var bitOffsetReceived = false;
            var byteOffsetReceived = false;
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
                    case "index":
                        index = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        indexReceived = true;
                        continue;
                    case "bitOffset":
                        bitOffset = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        bitOffsetReceived = true;
                        continue;
                    case "byteOffset":
                        byteOffset = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        byteOffsetReceived = true;
                        continue;
                }
                if (reader.Prefix == "xmlns") continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!indexReceived, "index");
            SerializerHelper.ExpectAttribute(!bitOffsetReceived, "bitOffset");
            SerializerHelper.ExpectAttribute(!byteOffsetReceived, "byteOffset");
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
            writer.WriteStartElement("RecordDataAddress", "x-schema:FDTProfinetIOChannelParameterSchema.xml");
            if (fdt_nodeId != null) writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            writer.WriteAttributeString("index", null, index.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bitOffset", null, bitOffset.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("byteOffset", null, byteOffset.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
}
