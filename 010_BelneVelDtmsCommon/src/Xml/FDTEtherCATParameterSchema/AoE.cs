using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class AoE: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<AoE>
    {
        public string netId { get; set; }

        public bool router { get; set; }

        public bool Equals(AoE other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(netId, other.netId) && router == other.router && this.AoEInitCmd.EnumerableEqual(other.AoEInitCmd);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AoE)obj);
        }

        public override int GetHashCode()
        {
            return (int)HashCode.Init
                .With(netId)
                .With(router)
                .WithMany(this.AoEInitCmd);
        }

        public static bool operator ==(AoE left, AoE right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AoE left, AoE right)
        {
            return !Equals(left, right);
        }

        public AoEInitCmd[] AoEInitCmd { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"AoE", @"x-schema:FDTEtherCATParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            // Initialize attribute flags
            var router_flag = false;
            // Pull out attributes
            for (var i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;

                    case @"netId":
                        netId = string.Intern(reader.Value);
                        break;

                    case @"router":
                        router = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        router_flag = true;
                        break;

                    default:
                        if (reader.Prefix == "xmlns")
                        {
                            continue;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            // Validate attribute presence
            SerializerHelper.ExpectAttribute(netId == null, @"netId");
            SerializerHelper.ExpectAttribute(!router_flag, @"router");
            
            // Pull in child nodes
            var AoEInitCmd_list = new System.Collections.Generic.List<AoEInitCmd>();
            if (!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case @"AoEInitCmd":
                                    SerializerHelper.ReadNew(AoEInitCmd_list, reader);
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                            continue;

                        case XmlNodeType.Whitespace:
                            continue;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }
                }
            }
            AoEInitCmd = AoEInitCmd_list.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"AoE", @"x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString(@"netId", null, netId);
            writer.WriteAttributeString(@"router", null, SerializerHelper.ToString(router));
            SerializerHelper.WriteXml(this.AoEInitCmd, writer);
            writer.WriteEndElement();
        }
    }

}
