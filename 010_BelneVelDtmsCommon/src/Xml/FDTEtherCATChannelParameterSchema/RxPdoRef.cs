using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Globalization;
using System.CodeDom.Compiler;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATChannelParameterSchema
{
    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class RxPdoRef : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Properties
        public uint fdt_index { get; set; }

        public uint fdt_bitPosition { get; set; }

        #endregion

        #region Methods
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "RxPdoRef", "x-schema:FDTEtherCATChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_fdt_index = false;
            bool has_fdt_bitPosition = false;
            for (int i = reader.AttributeCount-1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;

                    case "fdt:index":
                        this.fdt_index = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        has_fdt_index = true;
                        break;

                    case "fdt:bitPosition":
                        this.fdt_bitPosition = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        has_fdt_bitPosition = true;
                        break;

                    default:
                        if(reader.Prefix == "xmlns") continue;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_fdt_index, "index");
            SerializerHelper.ExpectAttribute(!has_fdt_bitPosition, "bitPosition");
            if(!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement) break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace: break;

                        case XmlNodeType.Element:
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
            writer.WriteStartElement("RxPdoRef", "x-schema:FDTEtherCATChannelParameterSchema.xml");
            writer.WriteAttributeString("index", "x-schema:FDTDataTypesSchema.xml", this.fdt_index.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bitPosition", "x-schema:FDTDataTypesSchema.xml", this.fdt_bitPosition.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
        #endregion
    }
}
