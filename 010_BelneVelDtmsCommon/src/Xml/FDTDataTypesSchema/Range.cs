using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Range : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string nodeId { get; set; }

        public LowerRange LowerRange { get; set; }

        public UpperRange UpperRange { get; set; }

        public Unit Unit { get; set; }

        public LowerRawValue LowerRawValue { get; set; }

        public UpperRawValue UpperRawValue { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Range", "x-schema:FDTDataTypesSchema.xml");
            bool isEmptyName = reader.IsEmptyElement;
            for(int attributeCounterName = reader.AttributeCount - 1; attributeCounterName >= 0; attributeCounterName--)
            {
                reader.MoveToAttribute(attributeCounterName);
                switch (String.Intern(reader.Name))
                {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = String.Intern(reader.Value);
                        break;
                    default:
                        if(reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
                        break;
                }
            }
            if(!isEmptyName)
            {
                while (reader.Read())
                {
                    if(reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "LowerRange":
                                    this.LowerRange = new LowerRange();
                                    this.LowerRange.ReadXml(reader);
                                    break;
                                case "UpperRange":
                                    this.UpperRange = new UpperRange();
                                    this.UpperRange.ReadXml(reader);
                                    break;
                                case "Unit":
                                    this.Unit = new Unit();
                                    this.Unit.ReadXml(reader);
                                    break;
                                case "LowerRawValue":
                                    this.LowerRawValue = new LowerRawValue();
                                    this.LowerRawValue.ReadXml(reader);
                                    break;
                                case "UpperRawValue":
                                    this.UpperRawValue = new UpperRawValue();
                                    this.UpperRawValue.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;

                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.LowerRange == null, "LowerRange");
            SerializerHelper.ExpectElement(this.UpperRange == null, "UpperRange");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Range", "x-schema:FDTDataTypesSchema.xml");
            if(nodeId != null)
            {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            if(this.LowerRange != null)
            {
                this.LowerRange.WriteXml(writer);
            }
            if(this.UpperRange != null)
            {
                this.UpperRange.WriteXml(writer);
            }
            if(this.Unit != null)
            {
                this.Unit.WriteXml(writer);
            }
            if(this.LowerRawValue != null)
            {
                this.LowerRawValue.WriteXml(writer);
            }
            if(this.UpperRawValue != null)
            {
                this.UpperRawValue.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
