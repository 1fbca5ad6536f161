using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Hashing;

namespace BelneVel.Dtms.Common.Xml.DTMParameterSchema
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class MasterSlaveBus : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<MasterSlaveBus>
    {
        /**
        <summary>
        Initializes a new instance of the <see cref="MasterSlaveBus"/> class.
        </summary>
        */
        public MasterSlaveBus() : base()
        {
            this.fdt_readAccess = true;
        }

        [ContractAnnotation("null => false")]
        public bool Equals(MasterSlaveBus other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return this.fdt_readAccess == other.fdt_readAccess
                   && this.fdt_writeAccess == other.fdt_writeAccess
                   && this.busAddress == other.busAddress
                   && (ReferenceEquals(this.busMasterConfigurationPart, other.busMasterConfigurationPart)
                       || (this.busMasterConfigurationPart != null && other.busMasterConfigurationPart != null
                           && this.busMasterConfigurationPart.SequenceEqual(other.busMasterConfigurationPart)));
        }

        [ContractAnnotation("null => false")]
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }

            return obj.GetType() == this.GetType() && this.Equals((MasterSlaveBus)obj);
        }

        public override int GetHashCode()
        {
            HashCode hashCode = HashCode.Init;
            hashCode = HashCodeBuilder.With(hashCode, this.fdt_readAccess);
            hashCode = HashCodeBuilder.With(hashCode, this.fdt_writeAccess);
            hashCode = HashCodeBuilder.With(hashCode, this.busAddress);
            hashCode = HashCodeBuilder.WithMany(hashCode, this.busMasterConfigurationPart);
            return (int)hashCode;
        }

        [ContractAnnotation("left:null => right:null; left:notnull => right:notnull")]
        public static bool operator ==(MasterSlaveBus left, MasterSlaveBus right)
        {
            return object.Equals(left, right);
        }

        [ContractAnnotation("left:null => right:notnull; left:notnull => right:null")]
        public static bool operator !=(MasterSlaveBus left, MasterSlaveBus right)
        {
            return !object.Equals(left, right);
        }

        /**
        <summary>
        Gets or sets the node id.
        </summary>
        */
        public string fdt_nodeId { get; set; }

        /**
        <summary>
        Gets or sets the read access.
        </summary>
        */
        public bool fdt_readAccess { get; set; }

        /**
        <summary>
        Gets or sets a value indicating whether the ReadAccess has been specified.
        </summary>
        */
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Property name is derived from XmlSchema.")]
        public bool fdt_readAccessSpecified { get; set; }

        /**
        <summary>
        Gets or sets the write access.
        </summary>
        */
        public bool fdt_writeAccess { get; set; }

        /**
        <summary>
        Gets or sets a value indicating whether the WriteAccess has been specified.
        </summary>
        */
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Property name is derived from XmlSchema.")]
        public bool fdt_writeAccessSpecified { get; set; }

        public uint busAddress { get; set; }

        public byte[] busMasterConfigurationPart { get; set; }

        /**
        <summary>
        Method for IXmlSerializable.GetSchema
        </summary>
        */
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Style", "IDE0060:Remove unused parameter", Justification = "Interface Method.")]
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Read an instance XML.
        /// </summary>
        /// <param name="reader">The XMLReader.</param>
        /// <exception cref="SerializerException">Reader is not currently at an element start or unexpected attribute, element or content.</exception>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "MasterSlaveBus", "x-schema:DTMParameterSchema.xml");
            System.Boolean isEmpty = reader.IsEmptyElement;
            System.Boolean hadBusAddress = false;
            for (System.Int32 attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; --attributeIndex)
            {
                reader.MoveToAttribute(attributeIndex);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = System.String.Intern(reader.Value);
                        continue;
                    case "fdt:readAccess":
                        this.fdt_readAccess = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        this.fdt_readAccessSpecified = true;
                        continue;
                    case "fdt:writeAccess":
                        this.fdt_writeAccess = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        this.fdt_writeAccessSpecified = true;
                        continue;
                    case "busAddress":
                        this.busAddress = System.UInt32.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hadBusAddress = true;
                        continue;
                    case "busMasterConfigurationPart":
                        this.busMasterConfigurationPart = SerializerHelper.ParseHexBinary(System.String.Intern(reader.Value));
                        continue;
                }

                if (reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
            }

            SerializerHelper.ExpectAttribute(!hadBusAddress, "busAddress");
            SerializerHelper.ExpectAttribute(this.busMasterConfigurationPart == null, "busMasterConfigurationPart");
            if (isEmpty) { return; }

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case System.Xml.XmlNodeType.EndElement:
                        return;
                    case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                continue;
                        }
                    case System.Xml.XmlNodeType.Comment:
                    case System.Xml.XmlNodeType.Whitespace:
                        continue;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        continue;

                }
            }
        }

        /// <summary>
        /// Write this instance as XML.
        /// </summary>
        /// <param name="writer">The XMLWriter.</param>
        /// <exception cref="SerializerException">Unable to serialize instance of type.</exception>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("MasterSlaveBus", "x-schema:DTMParameterSchema.xml");
            if (this.fdt_nodeId != null) { writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId); }
            if (this.fdt_readAccessSpecified) { writer.WriteAttributeString("readAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_readAccess)); }
            if (this.fdt_writeAccessSpecified) { writer.WriteAttributeString("writeAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_writeAccess)); }
            writer.WriteAttributeString("busAddress", null, this.busAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("busMasterConfigurationPart", null, SerializerHelper.ToHexBinary(this.busMasterConfigurationPart));
            writer.WriteEndElement();
        }
    }
}
