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
    public class Alarm : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string nodeId { get; set; }

        public alarmType alarmType { get; set; }

        public Unit Unit { get; set; }

        public StaticValue StaticValue { get; set; }

        public NumberData NumberData { get; set; }

        public AlarmEnumerationEntries AlarmEnumerationEntries { get; set; }

        public ChannelReferences ChannelReferences { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Alarm", "x-schema:FDTDataTypesSchema.xml");
            bool isEmptyName = reader.IsEmptyElement;
            bool hasAlarmType = false;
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
                    case "alarmType":
                        this.alarmType = EnumerationHelper.ParsealarmType(String.Intern(reader.Value));
                        hasAlarmType = true;
                        break;
                    default:
                        if(reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasAlarmType, "alarmType");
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
                                case "Unit":
                                    this.Unit = new Unit();
                                    this.Unit.ReadXml(reader);
                                    break;
                                case "StaticValue":
                                    this.StaticValue = new StaticValue();
                                    this.StaticValue.ReadXml(reader);
                                    break;
                                case "NumberData":
                                    this.NumberData = new NumberData();
                                    this.NumberData.ReadXml(reader);
                                    break;
                                case "AlarmEnumerationEntries":
                                    this.AlarmEnumerationEntries = new AlarmEnumerationEntries();
                                    this.AlarmEnumerationEntries.ReadXml(reader);
                                    break;
                                case "ChannelReferences":
                                    this.ChannelReferences = new ChannelReferences();
                                    this.ChannelReferences.ReadXml(reader);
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
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Alarm", "x-schema:FDTDataTypesSchema.xml");
            if(nodeId != null)
            {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            writer.WriteAttributeString("alarmType", null, EnumerationHelper.ToString(this.alarmType));
            if(this.Unit != null)
            {
                this.Unit.WriteXml(writer);
            }
            if(this.StaticValue != null)
            {
                this.StaticValue.WriteXml(writer);
            }
            if(this.NumberData != null)
            {
                this.NumberData.WriteXml(writer);
            }
            if(this.AlarmEnumerationEntries != null)
            {
                this.AlarmEnumerationEntries.WriteXml(writer);
            }
            if(this.ChannelReferences != null)
            {
                this.ChannelReferences.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
