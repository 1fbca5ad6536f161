using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BelneVel.CoreUtil.Hashing;

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Unit : IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<Unit>
    {
        public Unit()
        {
            this.readAccess = true;
        }

        public bool Equals(Unit other)
        {
            if(other == null) { return false; }
            if(ReferenceEquals(this, other)) { return true; }
            return
                object.Equals(this.EnumeratorVariable, other.EnumeratorVariable) &&
                object.Equals(this.ChannelReference, other.ChannelReference);
        }

        public override bool Equals(object obj)
        {
            if(obj == null) return false;
            if(ReferenceEquals(this, obj)) return true;
            if(obj.GetType() != GetType()) return false;
            return Equals((Unit)obj);
        }

        public override int GetHashCode()
        {
            return (int)HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, this.EnumeratorVariable), this.ChannelReference);
        }

        public static bool operator ==(Unit left, Unit right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(Unit left, Unit right)
        {
            return !object.Equals(left, right);
        }

        public string nodeId { get; set; }

        public bool readAccess { get; set; }

        public bool readAccessSpecified { get; set; }

        public bool writeAccess { get; set; }

        public bool writeAccessSpecified { get; set; }

        public EnumeratorVariable EnumeratorVariable { get; set; }

        public ChannelReference ChannelReference { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Unit", "x-schema:FDTDataTypesSchema.xml");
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
                    case "readAccess":
                        this.readAccess = System.Xml.XmlConvert.ToBoolean(String.Intern(reader.Value));
                        this.readAccessSpecified = true;
                        break;
                    case "writeAccess":
                        this.writeAccess = System.Xml.XmlConvert.ToBoolean(String.Intern(reader.Value));
                        this.writeAccessSpecified = true;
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
                                case "EnumeratorVariable":
                                    this.EnumeratorVariable = new EnumeratorVariable();
                                    this.EnumeratorVariable.ReadXml(reader);
                                    break;
                                case "ChannelReference":
                                    this.ChannelReference = new ChannelReference();
                                    this.ChannelReference.ReadXml(reader);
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
            writer.WriteStartElement("Unit", "x-schema:FDTDataTypesSchema.xml");
            if(nodeId != null)
            {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            if(readAccessSpecified)
            {
                writer.WriteAttributeString("readAccess", null, SerializerHelper.ToString(this.readAccess));
            }
            if(writeAccessSpecified)
            {
                writer.WriteAttributeString("writeAccess", null, SerializerHelper.ToString(this.writeAccess));
            }
            if(this.EnumeratorVariable != null)
            {
                this.EnumeratorVariable.WriteXml(writer);
            }
            if(this.ChannelReference != null)
            {
                this.ChannelReference.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
