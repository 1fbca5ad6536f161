namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Sm : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<Sm>
    {

        public bool enabled { get; set; }

        public bool virtual_1 { get; set; }

        public ushort maxLength { get; set; }

        public bool maxLengthSpecified { get; set; }

        public ushort minLength { get; set; }

        public bool minLengthSpecified { get; set; }

        public ushort defaultLength { get; set; }

        public bool defaultLengthSpecified { get; set; }

        public smType smType { get; set; }

        public ushort physAddr { get; set; }

        public uint fdt_byteLength { get; set; }

        public byte controlByte { get; set; }

        public bool watchdogTrigger { get; set; }

        public string fdt_nodeId { get; set; }

        public bool opOnly { get; set; }

        public bool Equals(Sm other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return enabled == other.enabled
                    && virtual_1 == other.virtual_1
                    && maxLength == other.maxLength
                    && maxLengthSpecified == other.maxLengthSpecified
                    && minLength == other.minLength
                    && minLengthSpecified == other.minLengthSpecified
                    && defaultLength == other.defaultLength
                    && defaultLengthSpecified == other.defaultLengthSpecified
                    && smType == other.smType
                    && physAddr == other.physAddr
                    && fdt_byteLength == other.fdt_byteLength
                    && controlByte == other.controlByte
                    && watchdogTrigger == other.watchdogTrigger
                    && opOnly == other.opOnly 
                    && opOnlySpecified == other.opOnlySpecified;
        }
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((Sm)obj);
        }

        public override int GetHashCode()
        {
            return (int)(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCode.Init, enabled), virtual_1), maxLength), maxLengthSpecified), minLength), minLengthSpecified), defaultLength), defaultLengthSpecified), smType), physAddr), fdt_byteLength), controlByte), watchdogTrigger), opOnly), opOnlySpecified));
        }

        public static bool operator ==(Sm left, Sm right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(Sm left, Sm right)
        {
            return !object.Equals(left, right);
        }




        public bool opOnlySpecified { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Sm", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool enabledHasValue = false;
            bool virtual_1HasValue = false;
            bool smTypeHasValue = false;
            bool physAddrHasValue = false;
            bool fdt_byteLengthHasValue = false;
            bool controlByteHasValue = false;
            bool watchdogTriggerHasValue = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        {
                            continue;
                        }
                    case "enabled":
                        {
                            this.enabled = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            enabledHasValue = true;
                            continue;
                        }
                    case "virtual":
                        {
                            this.virtual_1 = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            virtual_1HasValue = true;
                            continue;
                        }
                    case "maxLength":
                        {
                            this.maxLength = ushort.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            this.maxLengthSpecified = true;
                            continue;
                        }
                    case "minLength":
                        {
                            this.minLength = ushort.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            this.minLengthSpecified = true;
                            continue;
                        }
                    case "defaultLength":
                        {
                            this.defaultLength = ushort.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            this.defaultLengthSpecified = true;
                            continue;
                        }
                    case "smType":
                        {
                            this.smType = EnumerationHelper.ParsesmType(string.Intern(reader.Value));
                            smTypeHasValue = true;
                            continue;
                        }
                    case "physAddr":
                        {
                            this.physAddr = ushort.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            physAddrHasValue = true;
                            continue;
                        }
                    case "fdt:byteLength":
                        {
                            this.fdt_byteLength = uint.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            fdt_byteLengthHasValue = true;
                            continue;
                        }
                    case "controlByte":
                        {
                            this.controlByte = byte.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            controlByteHasValue = true;
                            continue;
                        }
                    case "watchdogTrigger":
                        {
                            this.watchdogTrigger = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            watchdogTriggerHasValue = true;
                            continue;
                        }
                    case "opOnly":
                    case "onlyInOperational":
                        {
                            this.opOnly = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            this.opOnlySpecified = true;
                            continue;
                        }
                    case "fdt:nodeId":
                        {
                            fdt_nodeId = string.Intern(reader.Value);
                            continue;
                        }
                    default:
                        {
                            if (reader.Prefix != "xmlns")
                            {
                                SerializerHelper.UnexpectedAttribute(reader);
                            }
                            continue;
                        }
                }
            }
            SerializerHelper.ExpectAttribute(!enabledHasValue, "enabled");
            SerializerHelper.ExpectAttribute(!virtual_1HasValue, "virtual");
            SerializerHelper.ExpectAttribute(!smTypeHasValue, "smType");
            SerializerHelper.ExpectAttribute(!physAddrHasValue, "physAddr");
            SerializerHelper.ExpectAttribute(!fdt_byteLengthHasValue, "byteLength");
            SerializerHelper.ExpectAttribute(!controlByteHasValue, "controlByte");
            SerializerHelper.ExpectAttribute(!watchdogTriggerHasValue, "watchdogTrigger");
            if (!isEmpty)
            {

                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    default:
                                        {
                                            SerializerHelper.UnexpectedElement(reader);
                                            break;
                                        }
                                }

                                break;
                            }
                        case System.Xml.XmlNodeType.Comment:
                            {
                                break;
                            }
                        case System.Xml.XmlNodeType.Whitespace:
                            {
                                break;
                            }
                        default:
                            {
                                SerializerHelper.UnexpectedNodeType(reader);
                                break;
                            }
                    }
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Sm", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("enabled", SerializerHelper.ToString(this.enabled));
            writer.WriteAttributeString("virtual", SerializerHelper.ToString(this.virtual_1));
            if (this.maxLengthSpecified)
            {
                writer.WriteAttributeString("maxLength", this.maxLength.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.minLengthSpecified)
            {
                writer.WriteAttributeString("minLength", this.minLength.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.defaultLengthSpecified)
            {
                writer.WriteAttributeString("defaultLength", this.defaultLength.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("smType", EnumerationHelper.ToString(this.smType));
            writer.WriteAttributeString("physAddr", this.physAddr.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", this.fdt_byteLength.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("controlByte", this.controlByte.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("watchdogTrigger", SerializerHelper.ToString(this.watchdogTrigger));
            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            if (this.opOnlySpecified)
            {
                writer.WriteAttributeString("opOnly", SerializerHelper.ToString(this.opOnly));
            }

            writer.WriteEndElement();
        }
    }
}
