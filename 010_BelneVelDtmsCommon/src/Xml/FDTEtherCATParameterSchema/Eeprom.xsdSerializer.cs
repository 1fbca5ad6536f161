namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class Eeprom : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<Eeprom>
    {

        public uint fdt_byteLength { get; set; }

        public byte[] configData { get; set; }

        public byte[] bootStrap { get; set; }

        public bool assignToPdi { get; set; }

        public bool Equals(Eeprom other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return fdt_byteLength == other.fdt_byteLength
                    && BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions.EnumerableEqual(configData, other.configData)
                    && BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions.EnumerableEqual(bootStrap, other.bootStrap)
                    && assignToPdi == other.assignToPdi;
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

            return Equals((Eeprom)obj);
        }

        public override int GetHashCode()
        {
            return (int)(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCodeBuilder.WithMany(BelneVel.CoreUtil.Hashing.HashCodeBuilder.WithMany(BelneVel.CoreUtil.Hashing.HashCodeBuilder.WithMany(BelneVel.CoreUtil.Hashing.HashCodeBuilder.With(BelneVel.CoreUtil.Hashing.HashCode.Init, fdt_byteLength), configData), bootStrap), bootStrap), assignToPdi));
        }

        public static bool operator ==(Eeprom left, Eeprom right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(Eeprom left, Eeprom right)
        {
            return !object.Equals(left, right);
        }


        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Eeprom", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool fdt_byteLengthHasValue = false;
            bool assignToPdiHasValue = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        {
                            continue;
                        }
                    case "fdt:byteLength":
                        {
                            this.fdt_byteLength = uint.Parse(string.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                            fdt_byteLengthHasValue = true;
                            continue;
                        }
                    case "configData":
                        {
                            this.configData = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                            continue;
                        }
                    case "bootStrap":
                        {
                            this.bootStrap = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                            continue;
                        }
                    case "assignToPdi":
                        {
                            this.assignToPdi = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                            assignToPdiHasValue = true;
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
            SerializerHelper.ExpectAttribute(!fdt_byteLengthHasValue, "byteLength");
            SerializerHelper.ExpectAttribute(this.configData == null, "configData");
            SerializerHelper.ExpectAttribute(!assignToPdiHasValue, "assignToPdi");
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
            writer.WriteStartElement("Eeprom", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", this.fdt_byteLength.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("configData", SerializerHelper.ToHexBinary(this.configData));
            if (this.bootStrap != null)
            {
                writer.WriteAttributeString("bootStrap", SerializerHelper.ToHexBinary(this.bootStrap));
            }
            writer.WriteAttributeString("assignToPdi", SerializerHelper.ToString(this.assignToPdi));
            writer.WriteEndElement();
        }
    }
}
