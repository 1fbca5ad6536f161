namespace BelneVel.Dtms.Common.Xml.Fdcml
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    [CLSCompliantAttribute(false)]
    [ComVisibleAttribute(false)]
    public class Relations : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public Enable[] Enables { get; set; }

        public Disable[] Disables { get; set; }

        public Change[] Changes { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            List<Enable> __enables = new List<Enable>();
            List<Disable> __disables = new List<Disable>();
            List<Change> __changes = new List<Change>();

            SerializerHelper.Expect(reader, XmlNodeType.Element, "relations");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--)
            {
                reader.MoveToAttribute(attributeCount);
                string name = string.Intern(reader.Name);

                if (name == "xmlns")
                {
                    continue;
                }

                if (reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    case "enable":
                                        {
                                            Enable __item = new Enable();
                                            __item.ReadXml(reader);
                                            __enables.Add(__item);
                                            continue;
                                        }

                                    case "disable":
                                        {
                                            Disable __item = new Disable();
                                            __item.ReadXml(reader);
                                            __disables.Add(__item);
                                            continue;
                                        }

                                    case "change":
                                        {
                                            Change __item = new Change();
                                            __item.ReadXml(reader);
                                            __changes.Add(__item);
                                            continue;
                                        }

                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        continue;
                                }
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

            Enables = __enables.ToArray();
            Disables = __disables.ToArray();
            Changes = __changes.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
    
    [CLSCompliantAttribute(false)]
    [ComVisibleAttribute(false)]
    public class MauList : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public Mau[] Maus { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            List<Mau> __maUs = new List<Mau>();

            SerializerHelper.Expect(reader, XmlNodeType.Element, "MAUList");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--)
            {
                reader.MoveToAttribute(attributeCount);
                string name = string.Intern(reader.Name);

                if (name == "xmlns")
                {
                    continue;
                }

                if (reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                if (reader.LocalName == "MAU")
                                {
                                    Mau __item = new Mau();
                                    __item.ReadXml(reader);
                                    __maUs.Add(__item);
                                    break;
                                }

                                SerializerHelper.UnexpectedElement(reader);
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

            Maus = __maUs.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
    
    [CLSCompliantAttribute(false)]
    [ComVisibleAttribute(false)]
    public class Mau : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public string UniqueId { get; set; }

        public string Protocol { get; set; }

        public string InterfaceType { get; set; }

        public string MauType { get; set; }

        public uint SequenceNumber { get; set; }

        public YesNo DirectlyConnected { get; set; }

        public YesNo Enabled { get; set; }

        public Direction Direction { get; set; }

        public YesNo NewLevel { get; set; }

        public Label[] Labels { get; set; }

        public Help[] Helps { get; set; }

        public SpecificProperty[] SpecificProperties { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            List<Label> __labels = new List<Label>();
            List<Help> __helps = new List<Help>();
            List<SpecificProperty> __specificProperties = new List<SpecificProperty>();

            SerializerHelper.Expect(reader, XmlNodeType.Element, "MAU");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--)
            {
                reader.MoveToAttribute(attributeCount);
                string name = string.Intern(reader.Name);

                if (name == "xmlns")
                {
                    continue;
                }

                switch (name)
                {
                    case "uniqueID":
                        {
                            UniqueId = reader.ReadContentAsString();
                            continue;
                        }

                    case "protocol":
                        {
                            Protocol = reader.ReadContentAsString();
                            continue;
                        }

                    case "interfaceType":
                        {
                            InterfaceType = reader.ReadContentAsString();
                            continue;
                        }

                    case "MAUType":
                        {
                            MauType = reader.ReadContentAsString();
                            continue;
                        }

                    case "sequenceNumber":
                        {
                            SequenceNumber = uint.Parse(reader.ReadContentAsString());
                            continue;
                        }

                    case "newLevel":
                        {
                            NewLevel = EnumHelper.ParseYesNo(reader.ReadContentAsString());
                            continue;
                        }

                    case "directlyConnected":
                        {
                            DirectlyConnected = EnumHelper.ParseYesNo(reader.ReadContentAsString());
                            continue;
                        }

                    case "direction":
                        {
                            this.Direction = EnumHelper.ParseDirection(reader.ReadContentAsString());
                            continue;
                        }

                    case "enabled":
                        {
                            Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
                            continue;
                        }
                }

                if (reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    case "label":
                                        {
                                            Label __item = new Label();
                                            __item.ReadXml(reader);
                                            __labels.Add(__item);
                                            continue;
                                        }

                                    case "help":
                                        {
                                            Help __item = new Help();
                                            __item.ReadXml(reader);
                                            __helps.Add(__item);
                                            continue;
                                        }

                                    case "specificProperty":
                                        {
                                            SpecificProperty __item = new SpecificProperty();
                                            __item.ReadXml(reader);
                                            __specificProperties.Add(__item);
                                            continue;
                                        }

                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        continue;
                                }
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

            Labels = __labels.ToArray();
            Helps = __helps.ToArray();
            SpecificProperties = __specificProperties.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
    
    [CLSCompliantAttribute(false)]
    [ComVisibleAttribute(false)]
    public class SpecificProperty : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public YesNo Enabled { get; set; }

        public Label[] Labels { get; set; }

        public Help[] Helps { get; set; }

        public Const[] Consts { get; set; }

        public string PropertyType { get; set; }

        public Reference[] References { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            List<Label> __labels = new List<Label>();
            List<Help> __helps = new List<Help>();
            List<Const> __consts = new List<Const>();
            List<Reference> __references = new List<Reference>();

            SerializerHelper.Expect(reader, XmlNodeType.Element, "specificProperty");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--)
            {
                reader.MoveToAttribute(attributeCount);
                string name = string.Intern(reader.Name);

                if (name == "xmlns")
                {
                    continue;
                }

                switch (name)
                {
                    case "enabled":
                        {
                            Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
                            continue;
                        }

                    case "propertyType":
                        {
                            PropertyType = reader.ReadContentAsString();
                            continue;
                        }
                }

                if (reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (reader.LocalName)
                                {
                                    case "label":
                                        {
                                            Label __item = new Label();
                                            __item.ReadXml(reader);
                                            __labels.Add(__item);
                                            continue;
                                        }

                                    case "help":
                                        {
                                            Help __item = new Help();
                                            __item.ReadXml(reader);
                                            __helps.Add(__item);
                                            continue;
                                        }

                                    case "const":
                                        {
                                            Const __item = new Const();
                                            __item.ReadXml(reader);
                                            __consts.Add(__item);
                                            continue;
                                        }

                                    case "reference":
                                        {
                                            Reference __item = new Reference();
                                            __item.ReadXml(reader);
                                            __references.Add(__item);
                                            continue;
                                        }

                                    default:
                                        SerializerHelper.UnexpectedElement(reader);
                                        continue;
                                }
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

            Labels = __labels.ToArray();
            Helps = __helps.ToArray();
            Consts = __consts.ToArray();
            References = __references.ToArray();
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
    
    [CLSCompliantAttribute(false)]
    [ComVisibleAttribute(false)]
    public class Reference : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public string Ref { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "reference");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--)
            {
                reader.MoveToAttribute(attributeCount);
                string name = string.Intern(reader.Name);

                if (name == "xmlns")
                {
                    continue;
                }

                if (name == "ref")
                {
                    Ref = reader.ReadContentAsString();
                    continue;
                }

                if (reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                string name = reader.LocalName;
                                SerializerHelper.UnexpectedElement(reader);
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
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
    
    [CLSCompliantAttribute(false)]
    [ComVisibleAttribute(false)]
    public class Label : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public string XmlLanguage { get; set; }

        public string Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "label");
            this.XmlLanguage = null;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--)
            {
                reader.MoveToAttribute(attributeCount);
                string name = string.Intern(reader.Name);

                switch (name)
                {
                    case "xml:lang":
                        {
                            XmlLanguage = reader.ReadContentAsString();
                            continue;
                        }
                }

                if (reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            Value = reader.ReadString();
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
    
    [CLSCompliantAttribute(false)]
    [ComVisibleAttribute(false)]
    public class Help : IXmlSerializable, IXmlReadable, IXmlWritable
    {
        public string XmlLanguage { get; set; }

        public string Value { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "help");
            this.XmlLanguage = null;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--)
            {
                reader.MoveToAttribute(attributeCount);
                string name = string.Intern(reader.Name);

                switch (name)
                {
                    case "xml:lang":
                        {
                            XmlLanguage = reader.ReadContentAsString();
                            continue;
                        }
                }

                if (reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            Value = reader.ReadString();
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
    
    static class EnumHelper
    {
        public static Name ParseName(string value)
        {
            switch (value)
            {
                case "eq":
                    return Name.Eq;

                case "lt":
                    return Name.Lt;

                case "gt":
                    return Name.Gt;

                case "neq":
                    return Name.Neq;

                case "leq":
                    return Name.Leq;

                case "geq":
                    return Name.Geq;

                default:
                    return SerializerHelper.Unexpected<Name>(Name.Unknown, value);
            }
        }

        public static Access ParseAccess(string value)
        {
            switch (value)
            {
                case "RW":
                    return Access.RW;

                case "RO":
                    return Access.RO;

                case "WO":
                    return Access.WO;

                default:
                    return SerializerHelper.Unexpected<Access>(Access.Unknown, value);
            }
        }

        public static CRCZeroRepresentation ParseCRCZeroRepresentation(string value)
        {
            switch (value)
            {
                case "0":
                    return CRCZeroRepresentation.One;

                case "1":
                    return CRCZeroRepresentation.Two;

                default:
                    return SerializerHelper.Unexpected<CRCZeroRepresentation>(CRCZeroRepresentation.Unknown, value);
            }
        }

        public static Interpretation ParseInterpretation(string value)
        {
            switch (value)
            {
                case "BIT":
                    return Interpretation.Bit;

                case "UNSIGNED":
                    return Interpretation.Unsigned;

                case "INTEGER":
                    return Interpretation.Integer;

                default:
                    return SerializerHelper.Unexpected<Interpretation>(Interpretation.Unknown, value);
            }
        }

        public static EmbeddedDatatype ParseEmbeddedDatatype(string value)
        {
            switch (value)
            {
                case "boolean":
                    return EmbeddedDatatype.Boolean;

                case "bool":
                    return EmbeddedDatatype.Bool;

                case "integer8":
                    return EmbeddedDatatype.Integer8;

                case "integer16":
                    return EmbeddedDatatype.Integer16;

                case "integer32":
                    return EmbeddedDatatype.Integer32;

                case "integer64":
                    return EmbeddedDatatype.Integer64;

                case "unsigned8":
                    return EmbeddedDatatype.Unsigned8;

                case "unsigned16":
                    return EmbeddedDatatype.Unsigned16;

                case "unsigned32":
                    return EmbeddedDatatype.Unsigned32;

                case "unsigned64":
                    return EmbeddedDatatype.Unsigned64;

                case "float32":
                    return EmbeddedDatatype.Float32;

                case "float64":
                    return EmbeddedDatatype.Float64;

                case "bitstring8":
                    return EmbeddedDatatype.Bitstring8;

                case "bitstring16":
                    return EmbeddedDatatype.Bitstring16;

                case "bitstring32":
                    return EmbeddedDatatype.Bitstring32;

                case "bitstring64":
                    return EmbeddedDatatype.Bitstring64;

                case "binaryDate":
                    return EmbeddedDatatype.BinaryDate;

                case "binaryDate2000":
                    return EmbeddedDatatype.BinaryDate2000;

                case "date7":
                    return EmbeddedDatatype.Date7;

                case "date2":
                    return EmbeddedDatatype.Date2;

                case "timeOfDay6":
                    return EmbeddedDatatype.TimeOfDay6;

                case "timeOfDay4":
                    return EmbeddedDatatype.TimeOfDay4;

                case "timeDifference6":
                    return EmbeddedDatatype.TimeDifference6;

                case "timeDifference4":
                    return EmbeddedDatatype.TimeDifference4;

                case "timeValue":
                    return EmbeddedDatatype.TimeValue;

                case "time":
                    return EmbeddedDatatype.Time;

                case "iTime":
                    return EmbeddedDatatype.ITime;

                case "fTime":
                    return EmbeddedDatatype.FTime;

                case "lTime":
                    return EmbeddedDatatype.LTime;

                case "universalTime":
                    return EmbeddedDatatype.UniversalTime;

                case "fieldbusTime":
                    return EmbeddedDatatype.FieldbusTime;

                case "visibleString":
                    return EmbeddedDatatype.VisibleString;

                case "octetString":
                    return EmbeddedDatatype.OctetString;

                case "octetString1":
                    return EmbeddedDatatype.OctetString1;

                case "octetString2":
                    return EmbeddedDatatype.OctetString2;

                case "octetString4":
                    return EmbeddedDatatype.OctetString4;

                case "octetString8":
                    return EmbeddedDatatype.OctetString8;

                case "octetString16":
                    return EmbeddedDatatype.OctetString16;

                case "binaryTime0":
                    return EmbeddedDatatype.BinaryTime0;

                case "binaryTime1":
                    return EmbeddedDatatype.BinaryTime1;

                case "binaryTime2":
                    return EmbeddedDatatype.BinaryTime2;

                case "binaryTime3":
                    return EmbeddedDatatype.BinaryTime3;

                case "binaryTime4":
                    return EmbeddedDatatype.BinaryTime4;

                case "binaryTime5":
                    return EmbeddedDatatype.BinaryTime5;

                case "binaryTime6":
                    return EmbeddedDatatype.BinaryTime6;

                case "binaryTime7":
                    return EmbeddedDatatype.BinaryTime7;

                case "binaryTime8":
                    return EmbeddedDatatype.BinaryTime8;

                case "binaryTime9":
                    return EmbeddedDatatype.BinaryTime9;

                case "compactBooleanArray":
                    return EmbeddedDatatype.CompactBooleanArray;

                case "date_and_time":
                    return EmbeddedDatatype.DateAndTime;

                case "record":
                    return EmbeddedDatatype.Record;

                case "array":
                    return EmbeddedDatatype.Array;

                default:
                    return SerializerHelper.Unexpected<EmbeddedDatatype>(EmbeddedDatatype.Unknown, value);
            }
        }

        public static ProcessDataItemDirection ParseProcessDataItemDirection(string value)
        {
            switch (value)
            {
                case "I":
                    return ProcessDataItemDirection.Input;

                case "Q":
                    return ProcessDataItemDirection.Output;

                default:
                    return SerializerHelper.Unexpected<ProcessDataItemDirection>(ProcessDataItemDirection.Unknown, value);
            }
        }

        public static TerminalDirection ParseTerminalDirection(string value)
        {
            switch (value)
            {
                case "IN":
                    return TerminalDirection.In;

                case "OUT":
                    return TerminalDirection.Out;

                case "NO":
                    return TerminalDirection.No;

                default:
                    return SerializerHelper.Unexpected<TerminalDirection>(TerminalDirection.Unknown, value);
            }
        }

        public static SignalType ParseSignalType(string value)
        {
            switch (value)
            {
                case "D":
                    return SignalType.Digital;

                case "A":
                    return SignalType.Analog;

                case "X":
                    return SignalType.X;

                default:
                    return SerializerHelper.Unexpected<SignalType>(SignalType.Unknown, value);
            }
        }

        public static CommunicationEntityType ParseCommunicationEntityType(string value)
        {
            switch (value)
            {
                case "SLAVE":
                    return CommunicationEntityType.Slave;

                case "MASTER":
                    return CommunicationEntityType.Master;

                case "CLIENT":
                    return CommunicationEntityType.Client;

                case "SERVER":
                    return CommunicationEntityType.Server;

                case "INTERCONNECTION":
                    return CommunicationEntityType.Interconnection;

                case "PEER":
                    return CommunicationEntityType.Peer;

                case "MASTER_SLAVE":
                    return CommunicationEntityType.MasterSlave;

                case "DEVICEMODULE":
                    return CommunicationEntityType.Devicemodule;

                case "PASSIVEDEVICE":
                    return CommunicationEntityType.Passivedevice;

                default:
                    return SerializerHelper.Unexpected<CommunicationEntityType>(CommunicationEntityType.Unknown, value);
            }
        }

        public static YesNo ParseYesNo(string value)
        {
            switch (value)
            {
                case "YES":
                    return YesNo.Yes;

                case "NO":
                    return YesNo.No;

                default:
                    return SerializerHelper.Unexpected<YesNo>(YesNo.Unknown, value);
            }
        }

        public static Direction ParseDirection(string value)
        {
            switch (value)
            {
                case "IN":
                    return Direction.In;

                case "IN_UNI":
                    return Direction.InUni;

                case "INOUT":
                    return Direction.InOut;

                case "OUT":
                    return Direction.Out;

                case "OUT_UNI":
                    return Direction.OutUni;

                default:
                    return SerializerHelper.Unexpected<Direction>(Direction.Unknown, value);
            }
        }
    }
}

namespace BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema
{
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Collections.Generic;
    using System;
    
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [Serializable()]
    public class Service : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public string fdt_nodeId { get; set; }
        
        public byte serviceCode { get; set; }
        
        public string serviceName { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Service", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool __has_serviceCode = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--)
            {
                reader.MoveToAttribute(attributeCount);
                string name = string.Intern(reader.Name);

                switch (name)
                {
                    case "xmlns":
                        continue;

                    case "fdt:nodeId":
                        {
                            fdt_nodeId = string.Intern(reader.Value);
                            continue;
                        }

                    case "serviceCode":
                        {
                            serviceCode = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            __has_serviceCode = true;
                            continue;
                        }

                    case "serviceName":
                        {
                            serviceName = string.Intern(reader.Value);
                            continue;
                        }
                }

                if (reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!__has_serviceCode, "serviceCode");

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                string name = reader.LocalName;
                                SerializerHelper.UnexpectedElement(reader);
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
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Service", "x-schema:DTMCIPDataTypeSchema.xml");
            if ((this.fdt_nodeId != null))
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("serviceCode", null, this.serviceCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if ((this.serviceName != null))
            {
                writer.WriteAttributeString("serviceName", null, this.serviceName);
            }
            writer.WriteEndElement();
        }
    }
    
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [Serializable()]
    public class CIPObjectId : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public string fdt_nodeId { get; set; }
        
        public ushort classId { get; set; }
        
        public ushort instanceId { get; set; }

        public byte attributeId { get; set; }

        public bool attributeIdSpecified { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "CIPObjectId", "x-schema:DTMCIPDataTypeSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool __has_classId = false;
            bool __has_instanceId = false;
            for (int attributeCount = reader.AttributeCount - 1; attributeCount >= 0; attributeCount--)
            {
                reader.MoveToAttribute(attributeCount);
                string name = string.Intern(reader.Name);

                switch (name)
                {
                    case "xmlns":
                        continue;

                    case "fdt:nodeId":
                        {
                            fdt_nodeId = string.Intern(reader.Value);
                            continue;
                        }

                    case "classId":
                        {
                            classId = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            __has_classId = true;
                            continue;
                        }

                    case "instanceId":
                        {
                            instanceId = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            __has_instanceId = true;
                            continue;
                        }

                    case "attributeId":
                        {
                            attributeId = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            this.attributeIdSpecified = true;
                            continue;
                        }
                }

                if (reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!__has_classId, "classId");
            SerializerHelper.ExpectAttribute(!__has_instanceId, "instanceId");

            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                string name = reader.LocalName;
                                SerializerHelper.UnexpectedElement(reader);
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
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("CIPObjectId", "x-schema:DTMCIPDataTypeSchema.xml");
            if ((this.fdt_nodeId != null))
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("classId", null, this.classId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("instanceId", null, this.instanceId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if ((this.attributeIdSpecified == true))
            {
                writer.WriteAttributeString("attributeId", null, this.attributeId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    }
}
