using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SoEInitCmd : System.Xml.Serialization.IXmlSerializable, BelneVel.Dtms.Common.IXmlWritable, BelneVel.Dtms.Common.IXmlReadable, IEquatable<SoEInitCmd> {
        /// <summary>
        /// Returns true if the to instances are equal.
        /// </summary>
        public bool Equals(SoEInitCmd other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return fdt_index == other.fdt_index
                && fixed_1 == other.fixed_1
                && fixed_1Specified == other.fixed_1Specified
                && fdt_binData.EnumerableEqual(other.fdt_binData)
                && string.Equals(fdt_name, other.fdt_name)
                && timeout == other.timeout
                && opCode == other.opCode
                && driveNo == other.driveNo
                && idn == other.idn
                && idnSpecified == other.idnSpecified
                && elements == other.elements
                && attribute == other.attribute
                && enabled == other.enabled
                && enabledSpecified == other.enabledSpecified
                && Transition.EnumerableEqual(other.Transition);
        }

        /// <summary>
        /// Returns true if the two objects are equal.
        /// </summary>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((SoEInitCmd) obj);
        }

        /// <summary>
        /// Returns the hash code for the instance.
        /// </summary>
        [SuppressMessage("ReSharper", "ImpureMethodCallOnReadonlyValueField")]
        public override int GetHashCode() {
            unchecked {
                return (int) HashCode.Init
                    .With(fdt_index)
                    .With(fixed_1)
                    .With(fixed_1Specified)
                    .WithMany(fdt_binData)
                    .With(fdt_name)
                    .With(timeout)
                    .With(opCode)
                    .With(driveNo)
                    .With(idn)
                    .With(idnSpecified)
                    .With(elements)
                    .With(attribute)
                    .With(enabled)
                    .With(enabledSpecified)
                    .WithMany(Transition);
            }
        }

        /// <summary>
        /// Returns true if the two objects are equal.
        /// </summary>
        public static bool operator ==(SoEInitCmd left, SoEInitCmd right) {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Returns true if the two objects are not equal.
        /// </summary>
        public static bool operator !=(SoEInitCmd left, SoEInitCmd right) {
            return !object.Equals(left, right);
        }

        /// <remarks/>
        public uint fdt_index { get; set; }

        /// <remarks/>
        public bool fixed_1 { get; set; }

        /// <remarks/>
        public bool fixed_1Specified { get; set; }

        /// <remarks/>
        public byte[] fdt_binData { get; set; }

        /// <remarks/>
        public string fdt_name { get; set; }

        /// <remarks/>
        public uint timeout { get; set; }

        /// <remarks/>
        public uint opCode { get; set; }

        /// <remarks/>
        public uint driveNo { get; set; }

        /// <remarks/>
        public uint idn { get; set; }

        /// <remarks/>
        public bool idnSpecified { get; set; }

        /// <remarks/>
        public uint elements { get; set; }

        /// <remarks/>
        public uint attribute { get; set; }

        /// <remarks/>
        public bool enabled { get; set; }

        /// <remarks/>
        public bool enabledSpecified { get; set; }

        /// <remarks/>
        public Transition[] Transition { get; set; }

        /// <inheritdoc />
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <inheritdoc />
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SoEInitCmd", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty_CCFOC = reader.IsEmptyElement;
            bool found_index_CCFOC = false;
            bool found_timeout_CCFOC = false;
            bool found_opCode_CCFOC = false;
            bool found_driveNo_CCFOC = false;
            bool found_elements_CCFOC = false;
            bool found_attribute_CCFOC = false;
            for (int i_CCFOC = reader.AttributeCount-1;i_CCFOC >= 0;i_CCFOC-=1)
            {
                reader.MoveToAttribute(i_CCFOC);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:index":
                    {
                        fdt_index = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_index_CCFOC = true;
                        continue;
                    }
                    case "fixed":
                    {
                        fixed_1 = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        fixed_1Specified = true;
                        continue;
                    }
                    case "fdt:binData":
                    {
                        fdt_binData = SerializerHelper.ParseHexBinary(System.String.Intern(reader.Value));
                        continue;
                    }
                    case "fdt:name":
                    {
                        fdt_name = System.String.Intern(reader.Value);
                        continue;
                    }
                    case "timeout":
                    {
                        timeout = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_timeout_CCFOC = true;
                        continue;
                    }
                    case "opCode":
                    {
                        opCode = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_opCode_CCFOC = true;
                        continue;
                    }
                    case "driveNo":
                    {
                        driveNo = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_driveNo_CCFOC = true;
                        continue;
                    }
                    case "idn":
                    {
                        idn = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        idnSpecified = true;
                        continue;
                    }
                    case "elements":
                    {
                        elements = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_elements_CCFOC = true;
                        continue;
                    }
                    case "attribute":
                    {
                        attribute = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_attribute_CCFOC = true;
                        continue;
                    }
                    case "enabled":
                    {
                        enabled = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        enabledSpecified = true;
                        continue;
                    }
                    default:
                    {
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                    }

                }
            }
            SerializerHelper.ExpectAttribute(!found_index_CCFOC, "index");
            SerializerHelper.ExpectAttribute(!found_timeout_CCFOC, "timeout");
            SerializerHelper.ExpectAttribute(!found_opCode_CCFOC, "opCode");
            SerializerHelper.ExpectAttribute(!found_driveNo_CCFOC, "driveNo");
            SerializerHelper.ExpectAttribute(!found_elements_CCFOC, "elements");
            SerializerHelper.ExpectAttribute(!found_attribute_CCFOC, "attribute");
            global::System.Collections.Generic.List<Transition> Transition_tmpList_CCFOC = new global::System.Collections.Generic.List<Transition>();
            if (!isEmpty_CCFOC)
            {
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            goto exit_label_CCFOC;
                        }
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch(reader.LocalName)
                            {
                                case "Transition":
                                {
                                    SerializerHelper.ReadNew<Transition>(Transition_tmpList_CCFOC, reader);
                                    continue;
                                }
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }

                            }
                        }
                        case System.Xml.XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }

                    }
                }
            }
            exit_label_CCFOC:
            this.Transition = Transition_tmpList_CCFOC.ToArray();
        }

        /// <inheritdoc />
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SoEInitCmd", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("index", "x-schema:FDTDataTypesSchema.xml", fdt_index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (fixed_1Specified)
            {
                writer.WriteAttributeString("fixed", null, SerializerHelper.ToString(fixed_1));
            }
            if (fdt_binData != null)
            {
                writer.WriteAttributeString("binData", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToHexBinary(fdt_binData));
            }
            if (fdt_name != null)
            {
                writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", fdt_name);
            }
            writer.WriteAttributeString("timeout", null, timeout.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("opCode", null, opCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("driveNo", null, driveNo.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (idnSpecified)
            {
                writer.WriteAttributeString("idn", null, idn.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("elements", null, elements.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("attribute", null, attribute.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (enabledSpecified)
            {
                writer.WriteAttributeString("enabled", null, SerializerHelper.ToString(enabled));
            }
            SerializerHelper.WriteXml(Transition, writer, null, null);
            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SoE : System.Xml.Serialization.IXmlSerializable, BelneVel.Dtms.Common.IXmlWritable, BelneVel.Dtms.Common.IXmlReadable {
        /// <remarks/>
        public SoEInitCmd[] SoEInitCmd { get; set; }

        /// <inheritdoc />
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <inheritdoc />
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SoE", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty_CCFOC = reader.IsEmptyElement;
            for (int i_CCFOC = reader.AttributeCount-1;i_CCFOC >= 0;i_CCFOC-=1)
            {
                reader.MoveToAttribute(i_CCFOC);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    default:
                    {
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                    }

                }
            }
            global::System.Collections.Generic.List<SoEInitCmd> SoEInitCmd_tmpList_CCFOC = new global::System.Collections.Generic.List<SoEInitCmd>();
            if (!isEmpty_CCFOC)
            {
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            goto exit_label_CCFOC;
                        }
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch(reader.LocalName)
                            {
                                case "SoEInitCmd":
                                {
                                    SerializerHelper.ReadNew<SoEInitCmd>(SoEInitCmd_tmpList_CCFOC, reader);
                                    continue;
                                }
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }

                            }
                        }
                        case System.Xml.XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }

                    }
                }
            }
            exit_label_CCFOC:
            this.SoEInitCmd = SoEInitCmd_tmpList_CCFOC.ToArray();
        }

        /// <inheritdoc />
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("SoE", "x-schema:FDTEtherCATParameterSchema.xml");
            SerializerHelper.WriteXml(SoEInitCmd, writer, null, null);
            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Register : System.Xml.Serialization.IXmlSerializable, BelneVel.Dtms.Common.IXmlWritable, BelneVel.Dtms.Common.IXmlReadable, IEquatable<Register> {
        /// <remarks/>
        public ushort physAddr { get; set; }

        /// <remarks/>
        public byte[] fdt_binData { get; set; }

        /// <remarks/>
        public string fdt_name { get; set; }

        /// <summary>
        /// Returns true if the to instances are equal.
        /// </summary>
        public bool Equals(Register other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return physAddr == other.physAddr
                && fdt_binData.EnumerableEqual(other.fdt_binData)
                && string.Equals(fdt_name, other.fdt_name);
        }

        /// <summary>
        /// Returns true if the two objects are equal.
        /// </summary>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((Register) obj);
        }

        /// <summary>
        /// Returns the hash code for the instance.
        /// </summary>
        [SuppressMessage("ReSharper", "ImpureMethodCallOnReadonlyValueField")]
        public override int GetHashCode() {
            unchecked {
                return (int) HashCode.Init
                    .With(physAddr)
                    .WithMany(fdt_binData)
                    .With(fdt_name);
            }
        }

        /// <summary>
        /// Returns true if the two objects are equal.
        /// </summary>
        public static bool operator ==(Register left, Register right) {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Returns true if the two objects are not equal.
        /// </summary>
        public static bool operator !=(Register left, Register right) {
            return !object.Equals(left, right);
        }

        /// <inheritdoc />
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <inheritdoc />
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Register", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty_CCFOC = reader.IsEmptyElement;
            bool found_physAddr_CCFOC = false;
            for (int i_CCFOC = reader.AttributeCount-1;i_CCFOC >= 0;i_CCFOC-=1)
            {
                reader.MoveToAttribute(i_CCFOC);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "physAddr":
                    {
                        physAddr = ushort.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_physAddr_CCFOC = true;
                        continue;
                    }
                    case "fdt:binData":
                    {
                        fdt_binData = SerializerHelper.ParseHexBinary(System.String.Intern(reader.Value));
                        continue;
                    }
                    case "fdt:name":
                    {
                        fdt_name = System.String.Intern(reader.Value);
                        continue;
                    }
                    default:
                    {
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                    }

                }
            }
            SerializerHelper.ExpectAttribute(!found_physAddr_CCFOC, "physAddr");
            SerializerHelper.ExpectAttribute(fdt_binData == null, "binData");
            if (!isEmpty_CCFOC)
            {
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            goto exit_label_CCFOC;
                        }
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch(reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }

                            }
                        }
                        case System.Xml.XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }

                    }
                }
            }
            exit_label_CCFOC:;
        }

        /// <inheritdoc />
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Register", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("physAddr", null, physAddr.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("binData", "x-schema:FDTDataTypesSchema.xml", SerializerHelper.ToHexBinary(fdt_binData));
            if (fdt_name != null)
            {
                writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", fdt_name);
            }
            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Exclude : System.Xml.Serialization.IXmlSerializable, BelneVel.Dtms.Common.IXmlWritable, BelneVel.Dtms.Common.IXmlReadable, IEquatable<Exclude> {
        /// <remarks/>
        public ushort odIndex { get; set; }

        /// <inheritdoc />
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <inheritdoc />
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Exclude", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty_CCFOC = reader.IsEmptyElement;
            bool found_odIndex_CCFOC = false;
            for (int i_CCFOC = reader.AttributeCount-1;i_CCFOC >= 0;i_CCFOC-=1)
            {
                reader.MoveToAttribute(i_CCFOC);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "odIndex":
                    {
                        odIndex = ushort.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_odIndex_CCFOC = true;
                        continue;
                    }
                    default:
                    {
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                    }

                }
            }
            SerializerHelper.ExpectAttribute(!found_odIndex_CCFOC, "odIndex");
            if (!isEmpty_CCFOC)
            {
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            goto exit_label_CCFOC;
                        }
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch(reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }

                            }
                        }
                        case System.Xml.XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }

                    }
                }
            }
            exit_label_CCFOC:;
        }

        /// <inheritdoc />
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Exclude", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("odIndex", null, odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns true if the to instances are equal.
        /// </summary>
        public bool Equals(Exclude other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return odIndex == other.odIndex;
        }

        /// <summary>
        /// Returns true if the two objects are equal.
        /// </summary>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(Exclude)) return false;
            return Equals((Exclude) obj);
        }

        /// <summary>
        /// Returns the hash code for the instance.
        /// </summary>
        public override int GetHashCode() {
            return odIndex.GetHashCode();
        }

        /// <summary>
        /// Returns true if the two objects are equal.
        /// </summary>
        public static bool operator ==(Exclude left, Exclude right) {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Returns true if the two objects are not equal.
        /// </summary>
        public static bool operator !=(Exclude left, Exclude right) {
            return !object.Equals(left, right);
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Pdo : System.Xml.Serialization.IXmlSerializable, BelneVel.Dtms.Common.IXmlWritable, BelneVel.Dtms.Common.IXmlReadable, IEquatable<Pdo> {
        /// <summary>
        /// The PDO index of the safe input data.
        /// </summary>
        public const ushort SafeInputPdoIndex = 0x1A09;

        /// <summary>
        /// The PDO index of the safe output data.
        /// </summary>
        public const ushort SafeOutputPdoIndex = 0x1609;

        /// <remarks/>
        public string fdt_name { get; set; }

        /// <remarks/>
        public uint fdt_bitLength { get; set; }

        /// <summary>
        /// Returns true if the to instances are equal.
        /// </summary>
        public bool Equals(Pdo other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return string.Equals(fdt_name, other.fdt_name)
                && fdt_bitLength == other.fdt_bitLength
                && fmmu == other.fmmu
                && fmmuSpecified == other.fmmuSpecified
                && su == other.su
                && sm == other.sm
                && smSpecified == other.smSpecified
                && mandatory == other.mandatory
                && fixed_1 == other.fixed_1
                && odIndex == other.odIndex
                && fdt_bitPosition == other.fdt_bitPosition
                && fdt_bitPositionSpecified == other.fdt_bitPositionSpecified
                && Exclude.EnumerableEqual(other.Exclude);
        }

        /// <summary>
        /// Returns true if the two objects are equal.
        /// </summary>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(Pdo)) return false;
            return Equals((Pdo) obj);
        }

        /// <summary>
        /// Returns the hash code for the instance.
        /// </summary>
        [SuppressMessage("ReSharper", "ImpureMethodCallOnReadonlyValueField")]
        public override int GetHashCode() {
            unchecked {
                return (int) HashCode.Init
                    .With(fdt_name)
                    .With(fdt_bitLength)
                    .With(fmmu)
                    .With(fmmuSpecified)
                    .With(su)
                    .With(sm)
                    .With(smSpecified)
                    .With(mandatory)
                    .With(fixed_1)
                    .With(odIndex)
                    .With(fdt_bitPosition)
                    .With(fdt_bitPositionSpecified)
                    .WithMany(Exclude);
            }
        }

        /// <summary>
        /// Returns true if the two objects are equal.
        /// </summary>
        public static bool operator ==(Pdo left, Pdo right) {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Returns true if the two objects are not equal.
        /// </summary>
        public static bool operator !=(Pdo left, Pdo right) {
            return !object.Equals(left, right);
        }

        /// <remarks/>
        public byte fmmu { get; set; }

        /// <remarks/>
        public bool fmmuSpecified { get; set; }

        /// <remarks/>
        public byte su { get; set; }

        /// <remarks/>
        public byte sm { get; set; }

        /// <remarks/>
        public bool smSpecified { get; set; }

        /// <remarks/>
        public bool mandatory { get; set; }

        /// <remarks/>
        public bool fixed_1 { get; set; }

        /// <remarks/>
        public ushort odIndex { get; set; }

        /// <remarks/>
        public uint fdt_bitPosition { get; set; }

        /// <remarks/>
        public bool fdt_bitPositionSpecified { get; set; }

        /// <remarks/>
        public Exclude[] Exclude { get; set; }

        /// <inheritdoc />
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <inheritdoc />
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Pdo", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty_CCFOC = reader.IsEmptyElement;
            bool found_bitLength_CCFOC = false;
            bool found_su_CCFOC = false;
            bool found_mandatory_CCFOC = false;
            bool found_fixed_CCFOC = false;
            bool found_odIndex_CCFOC = false;
            for (int i_CCFOC = reader.AttributeCount-1;i_CCFOC >= 0;i_CCFOC-=1)
            {
                reader.MoveToAttribute(i_CCFOC);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:name":
                    {
                        fdt_name = System.String.Intern(reader.Value);
                        continue;
                    }
                    case "fdt:bitLength":
                    {
                        fdt_bitLength = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_bitLength_CCFOC = true;
                        continue;
                    }
                    case "fmmu":
                    {
                        fmmu = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        fmmuSpecified = true;
                        continue;
                    }
                    case "su":
                    {
                        su = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_su_CCFOC = true;
                        continue;
                    }
                    case "sm":
                    {
                        sm = byte.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        smSpecified = true;
                        continue;
                    }
                    case "mandatory":
                    {
                        mandatory = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        found_mandatory_CCFOC = true;
                        continue;
                    }
                    case "fixed":
                    {
                        fixed_1 = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
                        found_fixed_CCFOC = true;
                        continue;
                    }
                    case "odIndex":
                    {
                        odIndex = ushort.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        found_odIndex_CCFOC = true;
                        continue;
                    }
                    case "fdt:bitPosition":
                    {
                        fdt_bitPosition = uint.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        fdt_bitPositionSpecified = true;
                        continue;
                    }
                    default:
                    {
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                    }

                }
            }
            SerializerHelper.ExpectAttribute(fdt_name == null, "name");
            SerializerHelper.ExpectAttribute(!found_bitLength_CCFOC, "bitLength");
            SerializerHelper.ExpectAttribute(!found_su_CCFOC, "su");
            SerializerHelper.ExpectAttribute(!found_mandatory_CCFOC, "mandatory");
            SerializerHelper.ExpectAttribute(!found_fixed_CCFOC, "fixed");
            SerializerHelper.ExpectAttribute(!found_odIndex_CCFOC, "odIndex");
            global::System.Collections.Generic.List<Exclude> Exclude_tmpList_CCFOC = new global::System.Collections.Generic.List<Exclude>();
            if (!isEmpty_CCFOC)
            {
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            goto exit_label_CCFOC;
                        }
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch(reader.LocalName)
                            {
                                case "Exclude":
                                {
                                    SerializerHelper.ReadNew<Exclude>(Exclude_tmpList_CCFOC, reader);
                                    continue;
                                }
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }

                            }
                        }
                        case System.Xml.XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }

                    }
                }
            }
            exit_label_CCFOC:
            this.Exclude = Exclude_tmpList_CCFOC.ToArray();
        }

        /// <inheritdoc />
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Pdo", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", fdt_name);
            writer.WriteAttributeString("bitLength", "x-schema:FDTDataTypesSchema.xml", fdt_bitLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (fmmuSpecified)
            {
                writer.WriteAttributeString("fmmu", null, fmmu.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("su", null, su.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (smSpecified)
            {
                writer.WriteAttributeString("sm", null, sm.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteAttributeString("mandatory", null, SerializerHelper.ToString(mandatory));
            writer.WriteAttributeString("fixed", null, SerializerHelper.ToString(fixed_1));
            writer.WriteAttributeString("odIndex", null, odIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (fdt_bitPositionSpecified)
            {
                writer.WriteAttributeString("bitPosition", "x-schema:FDTDataTypesSchema.xml", fdt_bitPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            SerializerHelper.WriteXml(Exclude, writer, null, null);
            writer.WriteEndElement();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class RxPdoList : System.Xml.Serialization.IXmlSerializable, BelneVel.Dtms.Common.IXmlWritable, BelneVel.Dtms.Common.IXmlReadable {
        /// <remarks/>
        public Pdo[] Pdo { get; set; }

        /// <inheritdoc />
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <inheritdoc />
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RxPdoList", "x-schema:FDTEtherCATParameterSchema.xml");
            bool isEmpty_CCFOC = reader.IsEmptyElement;
            for (int i_CCFOC = reader.AttributeCount-1;i_CCFOC >= 0;i_CCFOC-=1)
            {
                reader.MoveToAttribute(i_CCFOC);
                switch (System.String.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    default:
                    {
                        if (!(reader.Prefix == "xmlns"))
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        continue;
                    }

                }
            }
            global::System.Collections.Generic.List<Pdo> Pdo_tmpList_CCFOC = new global::System.Collections.Generic.List<Pdo>();
            if (!isEmpty_CCFOC)
            {
                while (reader.Read())
                {
                    switch(reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.EndElement:
                        {
                            goto exit_label_CCFOC;
                        }
                        case System.Xml.XmlNodeType.Element:
                        {
                            switch(reader.LocalName)
                            {
                                case "Pdo":
                                {
                                    SerializerHelper.ReadNew<Pdo>(Pdo_tmpList_CCFOC, reader);
                                    continue;
                                }
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }

                            }
                        }
                        case System.Xml.XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case System.Xml.XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default:
                        {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }

                    }
                }
            }
            exit_label_CCFOC:
            this.Pdo = Pdo_tmpList_CCFOC.ToArray();
        }

        /// <inheritdoc />
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("RxPdoList", "x-schema:FDTEtherCATParameterSchema.xml");
            SerializerHelper.WriteXml(Pdo, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
