namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Fmmu : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<Fmmu>
    {

        public fmmuType fmmuType { get; set; }

        public bool Equals(Fmmu other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return fmmuType == other.fmmuType
                && fdt_bitPosition == other.fdt_bitPosition
                && fdt_bitLength == other.fdt_bitLength
                    && enabled == other.enabled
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

            return Equals((Fmmu)obj);
        }

        public override int GetHashCode()
        {
            return (int)(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCode.Init, fmmuType), fdt_bitPosition), fdt_bitLength), enabled), opOnly), opOnlySpecified));
        }

        public static bool operator ==(Fmmu left, Fmmu right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(Fmmu left, Fmmu right)
        {
            return !object.Equals(left, right);
        }
        public uint fdt_bitPosition { get; set; }

        public uint fdt_bitLength { get; set; }

        public string fdt_nodeId { get; set; }

        public bool enabled { get; set; }

        public bool opOnly { get; set; }

        public bool opOnlySpecified { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Fmmu", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool fmmuTypeHasValue = false;
            bool fdt_bitPositionHasValue = false;
            bool fdt_bitLengthHasValue = false;
            bool enabledHasValue = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        {
                            continue;
                        }
                    case "fmmuType":
                        {
                            this.fmmuType = EnumerationHelper.ParsefmmuType(string.Intern(reader.Value));
                            fmmuTypeHasValue = true;
                            continue;
                        }
                    case "fdt:bitPosition":
                        {
                            this.fdt_bitPosition = uint.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            fdt_bitPositionHasValue = true;
                            continue;
                        }
                    case "fdt:bitLength":
                        {
                            this.fdt_bitLength = uint.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            fdt_bitLengthHasValue = true;
                            continue;
                        }
                    case "fdt:nodeId":
                        {
                            fdt_nodeId = string.Intern(reader.Value);
                            continue;
                        }
                    case "enabled":
                        {
                            this.enabled = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            enabledHasValue = true;
                            continue;
                        }
                    case "opOnly":
                        {
                            this.opOnly = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            this.opOnlySpecified = true;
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
            SerializerHelper.ExpectAttribute(!fmmuTypeHasValue, "fmmuType");
            SerializerHelper.ExpectAttribute(!fdt_bitPositionHasValue, "bitPosition");
            SerializerHelper.ExpectAttribute(!fdt_bitLengthHasValue, "bitLength");
            SerializerHelper.ExpectAttribute(!enabledHasValue, "enabled");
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
            writer.WriteStartElement("Fmmu", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("fmmuType", EnumerationHelper.ToString(this.fmmuType));
            writer.WriteAttributeString("bitPosition", "x-schema:FDTDataTypesSchema.xml", this.fdt_bitPosition.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bitLength", "x-schema:FDTDataTypesSchema.xml", this.fdt_bitLength.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }

            writer.WriteAttributeString("enabled", SerializerHelper.ToString(this.enabled));
            if (this.opOnlySpecified)
            {
                writer.WriteAttributeString("opOnly", SerializerHelper.ToString(this.opOnly));
            }


            writer.WriteEndElement();
        }
    }
}
