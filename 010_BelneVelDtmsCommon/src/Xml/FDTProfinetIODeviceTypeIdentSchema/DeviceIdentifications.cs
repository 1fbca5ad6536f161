using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIODeviceTypeIdentSchema
{
    [Serializable]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class DeviceIdentifications : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public DeviceIdentifications()
        {
        }

        public Guid fdt_busCategory { get; set; }

        public DeviceIdentification_DCP[] DeviceIdentification_DCP { get; set; }
        public DeviceIdentification_IM[] DeviceIdentification_IM { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DeviceIdentifications", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
            var isEmptyElement = reader.IsEmptyElement;
            var busCategoryReceived = false;
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:busCategory":
                        fdt_busCategory = new Guid(string.Intern(reader.Value));
                        busCategoryReceived = true;
                        continue;
                }
                if (reader.Prefix == "xmlns") continue;
                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!busCategoryReceived, "busCategory");

            var item_s = new List<DeviceIdentification_DCP>();
            var item_s0 = new List<DeviceIdentification_IM>();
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
                            continue;
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "DeviceIdentification_DCP":
                                    SerializerHelper.ReadNew(item_s, reader);
                                    continue;
                                case "DeviceIdentification_IM":
                                    SerializerHelper.ReadNew(item_s0, reader);
                                    continue;
                            }
                            SerializerHelper.UnexpectedElement(reader);
                            continue;
                    }
                    SerializerHelper.UnexpectedNodeType(reader);
                }
            }
            DeviceIdentification_DCP = item_s.ToArray();
            DeviceIdentification_IM = item_s0.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DeviceIdentifications", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("busCategory", "x-schema:FDTDataTypesSchema.xml", fdt_busCategory.ToString());
            SerializerHelper.WriteXml(DeviceIdentification_DCP, writer, null, null);
            SerializerHelper.WriteXml(DeviceIdentification_IM, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
