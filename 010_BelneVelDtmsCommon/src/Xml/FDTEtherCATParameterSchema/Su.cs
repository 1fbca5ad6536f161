using BelneVel.CoreUtil.Hashing;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0")]
    public class Su: IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<Su>
    {
        public bool separateFrame { get; set; }

        public bool Equals(Su other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            return separateFrame == other.separateFrame && separateSu == other.separateSu && string.Equals(fdt_name, other.fdt_name) && frameRepeatSupported == other.frameRepeatSupported;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((Su)obj);
        }

        public override int GetHashCode()
        {
            return (int)HashCode.Init
                .With(separateFrame)
                .With(separateSu)
                .With(fdt_name)
                .With(frameRepeatSupported);
        }

        public static bool operator ==(Su left, Su right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Su left, Su right)
        {
            return !Equals(left, right);
        }

        public bool separateSu { get; set; }

        public string fdt_name { get; set; }

        public bool frameRepeatSupported { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"Su", @"x-schema:FDTEtherCATParameterSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            // Initialize attribute flags
            var separateFrame_flag = false;
            var separateSu_flag = false;
            var frameRepeatSupported_flag = false;
            // Pull out attributes
            for (var i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;

                    case @"separateFrame":
                        separateFrame = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        separateFrame_flag = true;
                        break;

                    case @"separateSu":
                        separateSu = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        separateSu_flag = true;
                        break;

                    case @"fdt:name":
                        fdt_name = string.Intern(reader.Value);
                        break;

                    case @"frameRepeatSupported":
                        frameRepeatSupported = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        frameRepeatSupported_flag = true;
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
            SerializerHelper.ExpectAttribute(!separateFrame_flag, @"separateFrame");
            SerializerHelper.ExpectAttribute(!separateSu_flag, @"separateSu");
            SerializerHelper.ExpectAttribute(fdt_name == null, @"name");
            SerializerHelper.ExpectAttribute(!frameRepeatSupported_flag, @"frameRepeatSupported");
            
            // Pull in child nodes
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
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"Su", @"x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString(@"separateFrame", null, SerializerHelper.ToString(separateFrame));
            writer.WriteAttributeString(@"separateSu", null, SerializerHelper.ToString(separateSu));
            writer.WriteAttributeString(@"name", @"x-schema:FDTDataTypesSchema.xml", fdt_name);
            writer.WriteAttributeString(@"frameRepeatSupported", null, SerializerHelper.ToString(frameRepeatSupported));
            writer.WriteEndElement();
        }
    }

}
