using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class AoEInitCmd: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<AoEInitCmd>
    {
        public bool fixed_1 { get; set; }

        public bool Equals(AoEInitCmd other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            return fixed_1 == other.fixed_1 && string.Equals(fdt_name, other.fdt_name) && timeout == other.timeout && fdt_binData.EnumerableEqual(other.fdt_binData) && this.Transition.EnumerableEqual(other.Transition);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AoEInitCmd)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = fixed_1.GetHashCode();
                hashCode = (hashCode * 397) ^ (fdt_name != null ? fdt_name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)timeout;
                hashCode = (hashCode * 397) ^ (int)HashCode.Init.WithMany(fdt_binData);
                hashCode = (hashCode * 397) ^ (int)HashCode.Init.WithMany(this.Transition);
                return hashCode;
            }
        }

        public static bool operator ==(AoEInitCmd left, AoEInitCmd right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AoEInitCmd left, AoEInitCmd right)
        {
            return !Equals(left, right);
        }

        public string fdt_name { get; set; }

        public uint timeout { get; set; }

        public byte[] fdt_binData { get; set; }

        public Transition[] Transition { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"AoEInitCmd", @"x-schema:FDTEtherCATParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            // Initialize attribute flags
            var fixed_flag = false;
            var timeout_flag = false;
            // Pull out attributes
            for (var i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;

                    case @"fixed":
                        fixed_1 = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        fixed_flag = true;
                        break;

                    case @"fdt:name":
                        fdt_name = string.Intern(reader.Value);
                        break;

                    case @"timeout":
                        timeout = uint.Parse(string.Intern(reader.Value), NumberFormatInfo.InvariantInfo);
                        timeout_flag = true;
                        break;

                    case @"fdt:binData":
                        fdt_binData = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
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
            SerializerHelper.ExpectAttribute(!fixed_flag, @"fixed");
            SerializerHelper.ExpectAttribute(!timeout_flag, @"timeout");
            SerializerHelper.ExpectAttribute(fdt_binData == null, @"binData");
            
            // Pull in child nodes
            var Transition_list = new System.Collections.Generic.List<Transition>();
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
                                case @"Transition":
                                    SerializerHelper.ReadNew(Transition_list, reader);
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
            Transition = Transition_list.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"AoEInitCmd", @"x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString(@"fixed", null, SerializerHelper.ToString(fixed_1));
            if(fdt_name != null) {
            writer.WriteAttributeString(@"name", @"x-schema:FDTDataTypesSchema.xml", fdt_name);
            }
            writer.WriteAttributeString(@"timeout", null, timeout.ToString(NumberFormatInfo.InvariantInfo));
            writer.WriteAttributeString(@"binData", @"x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToHexBinary(fdt_binData));
            SerializerHelper.WriteXml(this.Transition, writer);
            writer.WriteEndElement();
        }
    }

}
