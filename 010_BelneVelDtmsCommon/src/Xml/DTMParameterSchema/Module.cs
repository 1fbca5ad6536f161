using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Common.Xml.DTMParameterSchema
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "FDT Spec")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class Module : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<Module>
    {
        /**
        <summary>
        Initializes a new instance of the <see cref="Module"/> class.
        </summary>
        */
        public Module() : base()
        {
            this.fdt_readAccess = true;
        }

        [ContractAnnotation("null => false")]
        public bool Equals(Module other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return this.moduleId == other.moduleId
                   && this.fdt_readAccess == other.fdt_readAccess
                   && this.fdt_readAccessSpecified == other.fdt_readAccessSpecified
                   && this.fdt_writeAccess == other.fdt_writeAccess
                   && this.fdt_writeAccessSpecified == other.fdt_writeAccessSpecified
                   && this.moduleTypeId == other.moduleTypeId
                   && this.moduleTypeIdSpecified == other.moduleTypeIdSpecified
                   && this.slot == other.slot
                   && this.slotSpecified == other.slotSpecified
                   && this.redundant == other.redundant
                   && this.redundantSpecified == other.redundantSpecified
                   && this.configurationData.EnumerableEqual(other.configurationData);
        }

        [ContractAnnotation("null => false")]
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }

            return obj.GetType() == this.GetType() && this.Equals((Module)obj);
        }

        public override int GetHashCode()
        {
            HashCode hashCode = HashCode.Init;
            hashCode = HashCodeBuilder.With(hashCode, this.fdt_readAccess);
            hashCode = HashCodeBuilder.With(hashCode, this.fdt_readAccessSpecified);
            hashCode = HashCodeBuilder.With(hashCode, this.fdt_writeAccess);
            hashCode = HashCodeBuilder.With(hashCode, this.fdt_writeAccessSpecified);
            hashCode = HashCodeBuilder.With(hashCode, (int)this.moduleTypeId);
            hashCode = HashCodeBuilder.With(hashCode, this.moduleTypeIdSpecified);
            hashCode = HashCodeBuilder.With(hashCode, (int)this.slot);
            hashCode = HashCodeBuilder.With(hashCode, this.slotSpecified);
            hashCode = HashCodeBuilder.With(hashCode, this.redundant);
            hashCode = HashCodeBuilder.With(hashCode, this.redundantSpecified);
            hashCode = HashCodeBuilder.WithMany(hashCode, this.configurationData);
            return (int)hashCode;
        }

        [ContractAnnotation("left:null => right:null; left:notnull => right:notnull")]
        public static bool operator ==(Module left, Module right)
        {
            return object.Equals(left, right);
        }

        [ContractAnnotation("left:null => right:notnull; left:notnull => right:null")]
        public static bool operator !=(Module left, Module right)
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

        public uint moduleId { get; set; }

        public uint moduleTypeId { get; set; }

        /**
        <summary>
        Gets or sets a value indicating whether the ModuleTypeId has been specified.
        </summary>
        */
        public bool moduleTypeIdSpecified { get; set; }

        public uint slot { get; set; }

        /**
        <summary>
        Gets or sets a value indicating whether the Slot has been specified.
        </summary>
        */
        public bool slotSpecified { get; set; }

        public bool redundant { get; set; }

        /**
        <summary>
        Gets or sets a value indicating whether the Redundant has been specified.
        </summary>
        */
        public bool redundantSpecified { get; set; }

        public byte[] configurationData { get; set; }

        /**
        <summary>
        Gets or sets the VersionInformation.
        </summary>
        */
        public VersionInformation fdt_VersionInformation { get; set; }

        /**
        <summary>
        Gets or sets the ChannelReferences.
        </summary>
        */
        public ChannelReferences fdt_ChannelReferences { get; set; }

        /**
        <summary>
        Gets or sets the ExportedVariables.
        </summary>
        */
        public ExportedVariables ExportedVariables { get; set; }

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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Module", "x-schema:DTMParameterSchema.xml");
            System.Boolean isEmpty = reader.IsEmptyElement;
            System.Boolean hadModuleId = false;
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
                    case "moduleId":
                        this.moduleId = System.UInt32.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hadModuleId = true;
                        continue;
                    case "moduleTypeId":
                        this.moduleTypeId = System.UInt32.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.moduleTypeIdSpecified = true;
                        continue;
                    case "slot":
                        this.slot = System.UInt32.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.slotSpecified = true;
                        continue;
                    case "redundant":
                        this.redundant = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        this.redundantSpecified = true;
                        continue;
                    case "configurationData":
                        this.configurationData = SerializerHelper.ParseHexBinary(System.String.Intern(reader.Value));
                        continue;
                }

                if (reader.Prefix != "xmlns") { SerializerHelper.UnexpectedAttribute(reader); }
            }

            SerializerHelper.ExpectAttribute(!hadModuleId, "moduleId");
            if (!isEmpty)
            {
                while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "VersionInformation":
                                    this.fdt_VersionInformation = new VersionInformation();
                                    this.fdt_VersionInformation.ReadXml(reader);
                                    continue;
                                case "ChannelReferences":
                                    this.fdt_ChannelReferences = new ChannelReferences();
                                    this.fdt_ChannelReferences.ReadXml(reader);
                                    continue;
                                case "ExportedVariables":
                                    this.ExportedVariables = new ExportedVariables();
                                    this.ExportedVariables.ReadXml(reader);
                                    continue;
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

            SerializerHelper.ExpectElement(this.fdt_VersionInformation == null, "VersionInformation");
        }

        /// <summary>
        /// Write this instance as XML.
        /// </summary>
        /// <param name="writer">The XMLWriter.</param>
        /// <exception cref="SerializerException">Unable to serialize instance of type.</exception>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Module", "x-schema:DTMParameterSchema.xml");
            if (this.fdt_nodeId != null) { writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId); }
            if (this.fdt_readAccessSpecified) { writer.WriteAttributeString("readAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_readAccess)); }
            if (this.fdt_writeAccessSpecified) { writer.WriteAttributeString("writeAccess", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToString(this.fdt_writeAccess)); }
            writer.WriteAttributeString("moduleId", null, this.moduleId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.moduleTypeIdSpecified) { writer.WriteAttributeString("moduleTypeId", null, this.moduleTypeId.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
            if (this.slotSpecified) { writer.WriteAttributeString("slot", null, this.slot.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
            if (this.redundantSpecified) { writer.WriteAttributeString("redundant", null, SerializerHelper.ToString(this.redundant)); }
            if (this.configurationData != null) { writer.WriteAttributeString("configurationData", null, SerializerHelper.ToHexBinary(this.configurationData)); }
            this.fdt_VersionInformation?.WriteXml(writer);
            this.fdt_ChannelReferences?.WriteXml(writer);
            this.ExportedVariables?.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
