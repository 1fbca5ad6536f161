using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIODeviceTypeIdentSchema
{
    [Serializable]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class FDTProfinetIODeviceTypeIdentRoot : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public FDTProfinetIODeviceTypeIdentRoot()
        {
        }

        public DeviceIdentifications DeviceIdentifications { get; set; }

        public static FDTProfinetIODeviceTypeIdentRoot Parse(string value)
        {
            return SerializerHelper.Parse<FDTProfinetIODeviceTypeIdentRoot>(value);
        }

        public static FDTProfinetIODeviceTypeIdentRoot Load(string filename)
        {
            return SerializerHelper.LoadFromFile<FDTProfinetIODeviceTypeIdentRoot>(filename);
        }

        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString()
        {
            return SerializerHelper.ToString((IXmlSerializable)this);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if (string.Intern(reader.Name) == "xmlns") continue;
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
                            if (reader.LocalName == "DeviceIdentifications")
                            {
                                DeviceIdentifications = new DeviceIdentifications();
                                DeviceIdentifications.ReadXml(reader);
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
            SerializerHelper.ExpectElement(DeviceIdentifications == null, "DeviceIdentifications");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FDT", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "pnioident", null, "x-schema:FDTProfinetIOIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (DeviceIdentifications != null) DeviceIdentifications.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
