using System;
using System.Xml;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace BelneVel.Dtms.Common.Xml.FDTProgrammableFocusingChannelParameterSchema
{
    [Serializable]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTChannel : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDTChannel", "x-schema:FDTProgrammableFocusingChannelParameterSchema.xml");

            bool empty = reader.IsEmptyElement;
            bool _iecDataType = false;
            bool _fdt_signalType = false;
            bool _protectedByChannelAssignment = false;
            bool _bitPosition = false;

            for (int i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "iecDataType":
                        this.iecDataType = FDTProgrammableFocusingChannelParameterSchema.EnumerationHelper.ParseiecDataType(string.Intern(reader.Value));
                        _iecDataType = true;
                        continue;
                    case "fdt:bitLength":
                        fdt_bitLength = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        fdt_bitLengthSpecified = true;
                        continue;
                    case "fdt:signalType":
                        fdt_signalType = FDTDataTypesSchema.EnumerationHelper.ParsesignalType(string.Intern(reader.Value));
                        _fdt_signalType = true;
                        continue;
                    case "fdt:id":
                        fdt_id = string.Intern(reader.Value);
                        continue;
                    case "frameApplicationTag":
                        frameApplicationTag = string.Intern(reader.Value);
                        continue;
                    case "protectedByChannelAssignment":
                        protectedByChannelAssignment = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        _protectedByChannelAssignment = true;
                        continue;
                    case "bitPosition":
                        bitPosition = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        _bitPosition = true;
                        continue;
                }
                if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
            }

            SerializerHelper.ExpectAttribute(!_iecDataType, "iecDataType");
            SerializerHelper.ExpectAttribute(!_fdt_signalType, "signalType");
            SerializerHelper.ExpectAttribute(fdt_id == null, "id");
            SerializerHelper.ExpectAttribute(frameApplicationTag == null, "frameApplicationTag");
            SerializerHelper.ExpectAttribute(!_protectedByChannelAssignment, "protectedByChannelAssignment");
            SerializerHelper.ExpectAttribute(!_bitPosition, "bitPosition");
        
            if (!empty)
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                    case XmlNodeType.Element: 
                        switch (reader.LocalName)
                        {
                            default: 
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.Comment: 
                        break;
                    case XmlNodeType.Whitespace: 
                        break;
                    default: 
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                    }
                }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("FDTChannel", "x-schema:FDTProgrammableFocusingChannelParameterSchema.xml");

            writer.WriteAttributeString("iecDataType", null, EnumerationHelper.ToString(this.iecDataType));
            if (fdt_bitLengthSpecified)
                writer.WriteAttributeString("bitLength", "x-schema:FDTDataTypesSchema.xml", fdt_bitLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("signalType", "x-schema:FDTDataTypesSchema.xml", FDTDataTypesSchema.EnumerationHelper.ToString(fdt_signalType));
            writer.WriteAttributeString("id", "x-schema:FDTDataTypesSchema.xml", fdt_id);
            writer.WriteAttributeString("frameApplicationTag", null, frameApplicationTag);
            writer.WriteAttributeString("protectedByChannelAssignment", null, SerializerHelper.ToString((bool) protectedByChannelAssignment));
            writer.WriteAttributeString("bitPosition", null, bitPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));
        
            writer.WriteEndElement();
        }

        public iecDataType iecDataType
        {
            get;
            set;
        }

        public uint fdt_bitLength
        {
            get;
            set;
        }

        public bool fdt_bitLengthSpecified
        {
            get;
            set;
        }

        public FDTDataTypesSchema.signalType fdt_signalType
        {
            get;
            set;
        }

        public string fdt_id
        {
            get;
            set;
        }

        public string frameApplicationTag
        {
            get;
            set;
        }

        public bool protectedByChannelAssignment
        {
            get;
            set;
        }

        public uint bitPosition
        {
            get;
            set;
        }
    }

    [Serializable]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTChannelType : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDTChannelType", "x-schema:FDTProgrammableFocusingChannelParameterSchema.xml");

            bool empty = reader.IsEmptyElement;

            for (int i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!empty)
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                    case XmlNodeType.Element: 
                        switch (reader.LocalName)
                        {
                        case "VersionInformation": 
                            fdt_VersionInformation = new FDTDataTypesSchema.VersionInformation();
                            ((IXmlSerializable) fdt_VersionInformation).ReadXml(reader);
                            break;
                        default: 
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        }
                        break;
                    case XmlNodeType.Comment: 
                        break;
                    case XmlNodeType.Whitespace: 
                        break;
                    default: 
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                    }
                }
            SerializerHelper.ExpectElement(fdt_VersionInformation == null, "VersionInformation");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("FDTChannelType", "x-schema:FDTProgrammableFocusingChannelParameterSchema.xml");

            if(fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            if (fdt_VersionInformation != null) 
                (fdt_VersionInformation as IXmlSerializable).WriteXml(writer);
            writer.WriteEndElement();
        }

        public string fdt_nodeId
        {
            get;
            set;
        }

        public FDTDataTypesSchema.VersionInformation fdt_VersionInformation
        {
            get;
            set;
        }
    }

    [Serializable]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTProgrammableFocusingChannelParameterRoot : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public FDTProgrammableFocusingChannelParameterRoot()
        {
            schemaVersion = 1.0M;
        }

        public static FDTProgrammableFocusingChannelParameterRoot Parse(string value)
        {
            return SerializerHelper.Parse<FDTProgrammableFocusingChannelParameterRoot>(value);
        }

        public static FDTProgrammableFocusingChannelParameterRoot Load(string filename)
        {
            return SerializerHelper.LoadFromFile<FDTProgrammableFocusingChannelParameterRoot>(filename);
        }

        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString()
        {
            return SerializerHelper.ToString((IXmlSerializable)this);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT", "x-schema:FDTProgrammableFocusingChannelParameterSchema.xml");
            bool empty = reader.IsEmptyElement;

            for (int i = reader.AttributeCount - 1; i >= 0; --i)
            {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name))
                {
                    case "xmlns":
                        continue;
                    case "schemaVersion":
                        schemaVersion = decimal.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        schemaVersionSpecified = true;
                        continue;
                }
                if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!empty)
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType)
                    {
                    case XmlNodeType.Element: 
                        switch (reader.LocalName)
                        {
                        case "FDTChannelType": 
                            this.FDTChannelType = new FDTChannelType();
                            ((IXmlSerializable) this.FDTChannelType).ReadXml(reader);
                            break;
                        case "FDTChannel": 
                            this.FDTChannel = new FDTChannel();
                            ((IXmlSerializable) this.FDTChannel).ReadXml(reader);
                            break;
                        default: 
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        }
                        break;
                    case XmlNodeType.Comment: 
                        break;
                    case XmlNodeType.Whitespace: 
                        break;
                    default: 
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                    }
                }
            SerializerHelper.ExpectElement(this.FDTChannelType == null, "FDTChannelType");
            SerializerHelper.ExpectElement(this.FDTChannel == null, "FDTChannel");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("FDT", "x-schema:FDTProgrammableFocusingChannelParameterSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if(schemaVersionSpecified)
                writer.WriteAttributeString("schemaVersion", null, schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.FDTChannelType != null) 
                (this.FDTChannelType as IXmlSerializable).WriteXml(writer);
            if (this.FDTChannel != null) 
                (this.FDTChannel as IXmlSerializable).WriteXml(writer);
            writer.WriteEndElement();
        }

        public decimal schemaVersion
        {
            get;
            set;
        }

        public bool schemaVersionSpecified
        {
            get;
            set;
        }

        public FDTChannelType FDTChannelType
        {
            get;
            set;
        }

        public FDTChannel FDTChannel
        {
            get;
            set;
        }
    }

    #region EnumerationHelper methods
    internal static class EnumerationHelper
    {
        internal static iecDataType ParseiecDataType(string value)
        {
            switch(value)
            {
                case "BOOL": return iecDataType.BOOL;
                case "SINT": return iecDataType.SINT;
                case "INT": return iecDataType.INT;
                case "DINT": return iecDataType.DINT;
                case "LINT": return iecDataType.LINT;
                case "USINT": return iecDataType.USINT;
                case "UINT": return iecDataType.UINT;
                case "UDINT": return iecDataType.UDINT;
                case "ULINT": return iecDataType.ULINT;
                case "REAL": return iecDataType.REAL;
                case "LREAL": return iecDataType.LREAL;
                case "TIME": return iecDataType.TIME;
                case "DATE": return iecDataType.DATE;
                case "TIMEOFDAY": return iecDataType.TIMEOFDAY;
                case "DATEANDTIME": return iecDataType.DATEANDTIME;
                case "STRING": return iecDataType.STRING;
                case "BYTE": return iecDataType.BYTE;
                case "WORD": return iecDataType.WORD;
                case "DWORD": return iecDataType.DWORD;
                case "LWORD": return iecDataType.LWORD;
                case "WSTRING": return iecDataType.WSTRING;
                case "UNKNOWN": return iecDataType.UNKNOWN_1;
                default: throw new InvalidOperationException(value + " is invalid for "+"iecDataType");
            }
        }

        internal static string ToString(this iecDataType value)
        {
            switch(value)
            {
                case iecDataType.BOOL: return "BOOL";
                case iecDataType.SINT: return "SINT";
                case iecDataType.INT: return "INT";
                case iecDataType.DINT: return "DINT";
                case iecDataType.LINT: return "LINT";
                case iecDataType.USINT: return "USINT";
                case iecDataType.UINT: return "UINT";
                case iecDataType.UDINT: return "UDINT";
                case iecDataType.ULINT: return "ULINT";
                case iecDataType.REAL: return "REAL";
                case iecDataType.LREAL: return "LREAL";
                case iecDataType.TIME: return "TIME";
                case iecDataType.DATE: return "DATE";
                case iecDataType.TIMEOFDAY: return "TIMEOFDAY";
                case iecDataType.DATEANDTIME: return "DATEANDTIME";
                case iecDataType.STRING: return "STRING";
                case iecDataType.BYTE: return "BYTE";
                case iecDataType.WORD: return "WORD";
                case iecDataType.DWORD: return "DWORD";
                case iecDataType.LWORD: return "LWORD";
                case iecDataType.WSTRING: return "WSTRING";
                case iecDataType.UNKNOWN_1: return "UNKNOWN";
                default: throw new InvalidOperationException(value.ToString()+ " is invalid fo "+"iecDataType");
            }
        }
    }
    #endregion
}
