namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    using global::BelneVel.Dtms.Common.Helpers;
    using global::BelneVel.Dtms.Common.Interfaces.EtherCat;
    
    using JetBrains.Annotations;
    
    using global::BelneVel.CoreUtil.ExtensionMethods;
    using global::BelneVel.CoreUtil.Hashing;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class EtherCAT : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        private EtherCATDeviceIdentity etherCATDeviceIdentityField;
        
        public EtherCATDeviceIdentity EtherCATDeviceIdentity
        {
            get
            {
                return this.etherCATDeviceIdentityField;
            }
            set
            {
                this.etherCATDeviceIdentityField = value;
            }
        }
        
        private Register[] etherCATSlaveControllerField;
        
        public Register[] EtherCATSlaveController
        {
            get
            {
                return this.etherCATSlaveControllerField;
            }
            set
            {
                this.etherCATSlaveControllerField = value;
            }
        }
        
        private Pdo[] rxPdoListField;
        
        public Pdo[] RxPdoList
        {
            get
            {
                return this.rxPdoListField;
            }
            set
            {
                this.rxPdoListField = value;
            }
        }
        
        private Pdo[] txPdoListField;
        
        public Pdo[] TxPdoList
        {
            get
            {
                return this.txPdoListField;
            }
            set
            {
                this.txPdoListField = value;
            }
        }
        
        private Fmmu[] fmmuField;
        
        public Fmmu[] Fmmu
        {
            get
            {
                return this.fmmuField;
            }
            set
            {
                this.fmmuField = value;
            }
        }
        
        private Sm[] smField;
        
        public Sm[] Sm
        {
            get
            {
                return this.smField;
            }
            set
            {
                this.smField = value;
            }
        }
        
        private Su[] suField;
        
        public Su[] Su
        {
            get
            {
                return this.suField;
            }
            set
            {
                this.suField = value;
            }
        }
        
        private Mailbox mailboxField;
        
        public Mailbox Mailbox
        {
            get
            {
                return this.mailboxField;
            }
            set
            {
                this.mailboxField = value;
            }
        }
        
        private Eeprom eepromField;
        
        public Eeprom Eeprom
        {
            get
            {
                return this.eepromField;
            }
            set
            {
                this.eepromField = value;
            }
        }
        
        private DistributedClock distributedClockField;
        
        public DistributedClock DistributedClock
        {
            get
            {
                return this.distributedClockField;
            }
            set
            {
                this.distributedClockField = value;
            }
        }
        
        private StateMachineTimeouts stateMachineTimeoutsField;
        
        public StateMachineTimeouts StateMachineTimeouts
        {
            get
            {
                return this.stateMachineTimeoutsField;
            }
            set
            {
                this.stateMachineTimeoutsField = value;
            }
        }
        
        private VendorSpecific vendorSpecificField;
        
        public VendorSpecific VendorSpecific
        {
            get
            {
                return this.vendorSpecificField;
            }
            set
            {
                this.vendorSpecificField = value;
            }
        }
        
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "EtherCAT", "x-schema:FDTEtherCATParameterSchema.xml");
            var emptyElement = reader.IsEmptyElement;
            {
                for(var i79 = reader.AttributeCount-1; 0 <= i79; i79--)
                {
                    reader.MoveToAttribute(i79);
                    switch (string.Intern(reader.Name))
                    {
                    case "xmlns":     break;
                    default:
                        if (reader.Prefix == "xmlns")     break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
                var etherCATSlaveControllerElements = new System.Collections.Generic.List<Register>();
                var rxPdoListElements = new System.Collections.Generic.List<Pdo>();
                var txPdoListElements = new System.Collections.Generic.List<Pdo>();
                var fmmuElements = new System.Collections.Generic.List<Fmmu>();
                var smElements = new System.Collections.Generic.List<Sm>();
                var suElements = new System.Collections.Generic.List<Su>();
                if (!emptyElement)
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                            case "EtherCATDeviceIdentity":
                                EtherCATDeviceIdentity = new EtherCATDeviceIdentity();EtherCATDeviceIdentity.ReadXml(reader);
                                break;
                            case "EtherCATSlaveController":
                                SerializerHelper.ReadList(etherCATSlaveControllerElements, reader);
                                break;
                            case "RxPdoList":
                                SerializerHelper.ReadList(rxPdoListElements, reader);
                                break;
                            case "TxPdoList":
                                SerializerHelper.ReadList(txPdoListElements, reader);
                                break;
                            case "Fmmu":
                                SerializerHelper.ReadNew(fmmuElements, reader);
                                break;
                            case "Sm":
                                SerializerHelper.ReadNew(smElements, reader);
                                break;
                            case "Su":
                                SerializerHelper.ReadNew(suElements, reader);
                                break;
                            case "Mailbox":
                                Mailbox = new Mailbox();Mailbox.ReadXml(reader);
                                break;
                            case "Eeprom":
                                Eeprom = new Eeprom();Eeprom.ReadXml(reader);
                                break;
                            case "DistributedClock":
                                DistributedClock = new DistributedClock();DistributedClock.ReadXml(reader);
                                break;
                            case "StateMachineTimeouts":
                                StateMachineTimeouts = new StateMachineTimeouts();StateMachineTimeouts.ReadXml(reader);
                                break;
                            case "VendorSpecific":
                                VendorSpecific = new VendorSpecific();VendorSpecific.ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case XmlNodeType.EndElement: goto exitElementLoop;
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                         }
                    }
                    exitElementLoop:;
                }
                EtherCATSlaveController = etherCATSlaveControllerElements.ToArray();
                RxPdoList = rxPdoListElements.ToArray();
                TxPdoList = txPdoListElements.ToArray();
                Fmmu = fmmuElements.ToArray();
                Sm = smElements.Where(s => s.smType != smType.Unknown).ToArray();
                Su = suElements.ToArray();
                SerializerHelper.ExpectElement(StateMachineTimeouts == null, "StateMachineTimeouts");
            }
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EtherCAT", "x-schema:FDTEtherCATParameterSchema.xml");
            if(EtherCATDeviceIdentity != null) { EtherCATDeviceIdentity.WriteXml(writer); }
            SerializerHelper.WriteXml(EtherCATSlaveController, writer, "EtherCATSlaveController", "x-schema:FDTEtherCATParameterSchema.xml");
            SerializerHelper.WriteXml(RxPdoList, writer, "RxPdoList", "x-schema:FDTEtherCATParameterSchema.xml");
            SerializerHelper.WriteXml(TxPdoList, writer, "TxPdoList", "x-schema:FDTEtherCATParameterSchema.xml");
            SerializerHelper.WriteXml(Fmmu, writer, null, null);
            SerializerHelper.WriteXml(Sm, writer, null, null);
            SerializerHelper.WriteXml(Su, writer, null, null);
            if (Mailbox != null) { Mailbox.WriteXml(writer); }
            if (Eeprom != null) { Eeprom.WriteXml(writer); }
            if (DistributedClock != null) { DistributedClock.WriteXml(writer); }
            if (StateMachineTimeouts != null) { StateMachineTimeouts.WriteXml(writer); }
            if (VendorSpecific != null) { VendorSpecific.WriteXml(writer); }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class Mailbox : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<Mailbox>
    {
        private bool dataLinkLayerField;
        
        public bool dataLinkLayer
        {
            get
            {
                return this.dataLinkLayerField;
            }
            set
            {
                this.dataLinkLayerField = value;
            }
        }
        
        private AoE aoEField;
        
        public AoE AoE
        {
            get
            {
                return this.aoEField;
            }
            set
            {
                this.aoEField = value;
            }
        }
        
        private CoE coEField;
        
        public CoE CoE
        {
            get
            {
                return this.coEField;
            }
            set
            {
                this.coEField = value;
            }
        }
        
        private FoE foEField;
        
        public FoE FoE
        {
            get
            {
                return this.foEField;
            }
            set
            {
                this.foEField = value;
            }
        }
        
        private SoEInitCmd[] soEField;
        
        public SoEInitCmd[] SoE
        {
            get
            {
                return this.soEField;
            }
            set
            {
                this.soEField = value;
            }
        }
        
        private EoEInitCmd[] eoEField;
        
        public EoEInitCmd[] EoE
        {
            get
            {
                return this.eoEField;
            }
            set
            {
                this.eoEField = value;
            }
        }
        
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Mailbox", "x-schema:FDTEtherCATParameterSchema.xml");
            var emptyElement = reader.IsEmptyElement;
            {
                var is1Read = false;
                for(var i80 = reader.AttributeCount-1; 0 <= i80; i80--)
                {
                    reader.MoveToAttribute(i80);
                    switch (string.Intern(reader.Name))
                    {
                    case "xmlns":     break;
                    case "dataLinkLayer":
                        dataLinkLayer = global::System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));is1Read=true;
                        break;
                    default:
                        if (reader.Prefix == "xmlns")     break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
                SerializerHelper.ExpectAttribute(!is1Read, "dataLinkLayer");
                var soEElements = new System.Collections.Generic.List<SoEInitCmd>();
                var eoEElements = new System.Collections.Generic.List<EoEInitCmd>();
                if (!emptyElement)
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                            case "AoE":
                                AoE = new AoE();AoE.ReadXml(reader);
                                break;
                            case "CoE":
                                CoE = new CoE();CoE.ReadXml(reader);
                                break;
                            case "FoE":
                                FoE = new FoE();FoE.ReadXml(reader);
                                break;
                            case "SoE":
                                SerializerHelper.ReadList(soEElements, reader);
                                break;
                            case "EoE":
                                SerializerHelper.ReadList(eoEElements, reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case XmlNodeType.EndElement: goto exitElementLoop;
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                         }
                    }
                    exitElementLoop:;
                }
                SoE = soEElements.ToArray();
                EoE = eoEElements.ToArray();
            }
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Mailbox", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("dataLinkLayer", null, SerializerHelper.ToString(dataLinkLayer));
            if (AoE != null) { AoE.WriteXml(writer); }
            if (CoE != null) { CoE.WriteXml(writer); }
            if (FoE != null) { FoE.WriteXml(writer); }
            SerializerHelper.WriteXml(SoE, writer, "SoE", "x-schema:FDTEtherCATParameterSchema.xml");
            SerializerHelper.WriteXml(EoE, writer, "EoE", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteEndElement();
        }
        #region Mailbox equality members
        
        #pragma warning disable 1591
        
        public bool Equals(Mailbox other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return dataLinkLayer.Equals(other.dataLinkLayer) && object.Equals(this.AoE, other.AoE) && object.Equals(this.CoE, other.CoE) && (this.FoE == null) == (other.FoE == null) && this.SoE.EnumerableEqual(other.SoE) && this.EoE.EnumerableEqual(other.EoE);
        }
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((Mailbox) obj);
        }
        
        public override int GetHashCode()
        {
            return (int) HashCode.Init.With(dataLinkLayer).With(AoE).With(CoE).WithMany(SoE).WithMany(EoE);
        }
        
        public static bool operator ==(Mailbox left, Mailbox right)
        {
            return object.Equals(left, right);
        }
        
        public static bool operator !=(Mailbox left, Mailbox right)
        {
            return !object.Equals(left, right);
        }
        
        #pragma warning restore 1591
        #endregion
    }
    
    ///<summary>VendorSpecific element.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class VendorSpecific : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<VendorSpecific>
    {
        private Landalia landaliaField;
        
        public Landalia Landalia
        {
            get
            {
                return this.landaliaField;
            }
            set
            {
                this.landaliaField = value;
            }
        }
        
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        #region VendorSpecific equality members
        
        #pragma warning disable 1591
        
        public bool Equals(VendorSpecific other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return object.Equals(this.Landalia, other.Landalia);
        }
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((VendorSpecific) obj);
        }
        
        public override int GetHashCode()
        {
            return this.Landalia != null ? this.Landalia.GetHashCode() : 0;
        }
        
        public static bool operator ==(VendorSpecific left, VendorSpecific right)
        {
            return object.Equals(left, right);
        }
        
        public static bool operator !=(VendorSpecific left, VendorSpecific right)
        {
            return !object.Equals(left, right);
        }
        
        #pragma warning restore 1591
        #endregion
        
        public void ReadXml(XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "VendorSpecific", "x-schema:FDTEtherCATParameterSchema.xml");
            var emptyElement = reader.IsEmptyElement;
            {
                for(var i81 = reader.AttributeCount-1; 0 <= i81; i81--)
                {
                    reader.MoveToAttribute(i81);
                    switch (string.Intern(reader.Name))
                    {
                    case "xmlns":     break;
                    default:
                        if (reader.Prefix == "xmlns")     break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
                if (!emptyElement)
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                            case "Landalia":
                                Landalia = new Landalia();Landalia.ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case XmlNodeType.EndElement: goto exitElementLoop;
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                         }
                    }
                    exitElementLoop:;
                }
            }
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("VendorSpecific", "x-schema:FDTEtherCATParameterSchema.xml");
            if (Landalia != null) { Landalia.WriteXml(writer); }
            writer.WriteEndElement();
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="x-schema:FDTEtherCATParameterSchema.xml")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="x-schema:FDTEtherCATParameterSchema.xml", IsNullable=false)]
    public enum checkRevisionNumber {
        
        OFF,
        
        EQ,
        
        EQ_OR_G,
        
        LW_EQ,
        
        LW_EQ_HW_EQ_OR_G,

        GT,
    }
    
    internal static class EnumerationHelper {
        
        internal static FDTEtherCATParameterSchema.checkRevisionNumber ParsecheckRevisionNumber(string value) {
            switch (value) {
                case "OFF":
                    return FDTEtherCATParameterSchema.checkRevisionNumber.OFF;
                case "EQ":
                    return FDTEtherCATParameterSchema.checkRevisionNumber.EQ;
                case "EQ_OR_G":
                    return FDTEtherCATParameterSchema.checkRevisionNumber.EQ_OR_G;
                case "LW_EQ":
                    return FDTEtherCATParameterSchema.checkRevisionNumber.LW_EQ;
                case "LW_EQ_HW_EQ_OR_G":
                    return FDTEtherCATParameterSchema.checkRevisionNumber.LW_EQ_HW_EQ_OR_G;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for checkRevisionNumber");
            }
        }
        
        internal static string ToString(this FDTEtherCATParameterSchema.checkRevisionNumber value) {
            switch (value) {
                case FDTEtherCATParameterSchema.checkRevisionNumber.OFF:
                    return "OFF";
                case FDTEtherCATParameterSchema.checkRevisionNumber.EQ:
                    return "EQ";
                case FDTEtherCATParameterSchema.checkRevisionNumber.EQ_OR_G:
                    return "EQ_OR_G";
                case FDTEtherCATParameterSchema.checkRevisionNumber.LW_EQ:
                    return "LW_EQ";
                case FDTEtherCATParameterSchema.checkRevisionNumber.LW_EQ_HW_EQ_OR_G:
                    return "LW_EQ_HW_EQ_OR_G";
                default:
                    throw new System.InvalidOperationException(value + " is invalid fo checkRevisionNumber");
            }
        }
        
        internal static FDTEtherCATParameterSchema.port Parseport(string value) {
            switch (value) {
                case "B":
                    return FDTEtherCATParameterSchema.port.B;
                case "C":
                    return FDTEtherCATParameterSchema.port.C;
                case "D":
                    return FDTEtherCATParameterSchema.port.D;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for port");
            }
        }
        
        internal static string ToString(this FDTEtherCATParameterSchema.port value) {
            switch (value) {
                case FDTEtherCATParameterSchema.port.B:
                    return "B";
                case FDTEtherCATParameterSchema.port.C:
                    return "C";
                case FDTEtherCATParameterSchema.port.D:
                    return "D";
                default:
                    throw new System.InvalidOperationException(value + " is invalid fo port");
            }
        }
        
        internal static FDTEtherCATParameterSchema.transitionType ParsetransitionType(string value) {
            switch (value) {
                case "IP":
                    return FDTEtherCATParameterSchema.transitionType.IP;
                case "PS":
                    return FDTEtherCATParameterSchema.transitionType.PS;
                case "PI":
                    return FDTEtherCATParameterSchema.transitionType.PI;
                case "SP":
                    return FDTEtherCATParameterSchema.transitionType.SP;
                case "SO":
                    return FDTEtherCATParameterSchema.transitionType.SO;
                case "SI":
                    return FDTEtherCATParameterSchema.transitionType.SI;
                case "OS":
                    return FDTEtherCATParameterSchema.transitionType.OS;
                case "OP":
                    return FDTEtherCATParameterSchema.transitionType.OP;
                case "OI":
                    return FDTEtherCATParameterSchema.transitionType.OI;
                case "IB":
                    return FDTEtherCATParameterSchema.transitionType.IB;
                case "BI":
                    return FDTEtherCATParameterSchema.transitionType.BI;
                case "II":
                    return FDTEtherCATParameterSchema.transitionType.II;
                case "PP":
                    return FDTEtherCATParameterSchema.transitionType.PP;
                case "SS":
                    return FDTEtherCATParameterSchema.transitionType.SS;
                case "BP":
                    return FDTEtherCATParameterSchema.transitionType.BP;
                case "IS":
                    return FDTEtherCATParameterSchema.transitionType.IS;
                case "OB":
                    return FDTEtherCATParameterSchema.transitionType.OB;
                case "BO":
                    return FDTEtherCATParameterSchema.transitionType.BO;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for transitionType");
            }
        }
        
        internal static string ToString(this FDTEtherCATParameterSchema.transitionType value) {
            switch (value) {
                case FDTEtherCATParameterSchema.transitionType.IP:
                    return "IP";
                case FDTEtherCATParameterSchema.transitionType.PS:
                    return "PS";
                case FDTEtherCATParameterSchema.transitionType.PI:
                    return "PI";
                case FDTEtherCATParameterSchema.transitionType.SP:
                    return "SP";
                case FDTEtherCATParameterSchema.transitionType.SO:
                    return "SO";
                case FDTEtherCATParameterSchema.transitionType.SI:
                    return "SI";
                case FDTEtherCATParameterSchema.transitionType.OS:
                    return "OS";
                case FDTEtherCATParameterSchema.transitionType.OP:
                    return "OP";
                case FDTEtherCATParameterSchema.transitionType.OI:
                    return "OI";
                case FDTEtherCATParameterSchema.transitionType.IB:
                    return "IB";
                case FDTEtherCATParameterSchema.transitionType.BI:
                    return "BI";
                case FDTEtherCATParameterSchema.transitionType.II:
                    return "II";
                case FDTEtherCATParameterSchema.transitionType.PP:
                    return "PP";
                case FDTEtherCATParameterSchema.transitionType.SS:
                    return "SS";
                case FDTEtherCATParameterSchema.transitionType.BP:
                    return "BP";
                case FDTEtherCATParameterSchema.transitionType.IS:
                    return "IS";
                case FDTEtherCATParameterSchema.transitionType.OB:
                    return "OB";
                case FDTEtherCATParameterSchema.transitionType.BO:
                    return "BO";
                default:
                    throw new System.InvalidOperationException(value + " is invalid fo transitionType");
            }
        }
        
        internal static FDTEtherCATParameterSchema.fmmuType ParsefmmuType(string value) {
            switch (value) {
                case "MBoxState":
                    return FDTEtherCATParameterSchema.fmmuType.MBoxState;
                case "Outputs":
                    return FDTEtherCATParameterSchema.fmmuType.Outputs;
                case "Inputs":
                    return FDTEtherCATParameterSchema.fmmuType.Inputs;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for fmmuType");
            }
        }
        
        internal static string ToString(this FDTEtherCATParameterSchema.fmmuType value) {
            switch (value) {
                case FDTEtherCATParameterSchema.fmmuType.MBoxState:
                    return "MBoxState";
                case FDTEtherCATParameterSchema.fmmuType.Outputs:
                    return "Outputs";
                case FDTEtherCATParameterSchema.fmmuType.Inputs:
                    return "Inputs";
                default:
                    throw new System.InvalidOperationException(value + " is invalid fo fmmuType");
            }
        }
        
        internal static FDTEtherCATParameterSchema.smType ParsesmType(string value) {
            switch (value) {
                case "MBoxOut":
                    return FDTEtherCATParameterSchema.smType.MBoxOut;
                case "MBoxIn":
                    return FDTEtherCATParameterSchema.smType.MBoxIn;
                case "Outputs":
                    return FDTEtherCATParameterSchema.smType.Outputs;
                case "Inputs":
                    return FDTEtherCATParameterSchema.smType.Inputs;
                default:
                    return FDTEtherCATParameterSchema.smType.Unknown;
            }
        }
        
        internal static string ToString(this FDTEtherCATParameterSchema.smType value) {
            switch (value) {
                case FDTEtherCATParameterSchema.smType.MBoxOut:
                    return "MBoxOut";
                case FDTEtherCATParameterSchema.smType.MBoxIn:
                    return "MBoxIn";
                case FDTEtherCATParameterSchema.smType.Outputs:
                    return "Outputs";
                case FDTEtherCATParameterSchema.smType.Inputs:
                    return "Inputs";
                default:
                    return "Unknown";
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    [global::BelneVel.Dtms.Common.Helpers.DetailedDifferencesPropertiesAttribute()]
    public partial class EtherCatStackOptions : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<EtherCatStackOptions>
    {
        
        [global::BelneVel.Dtms.Common.Helpers.LocalizedNameAttribute("BelneVel.Dtms.EtherCat.dll", "EtherCatDtmResources", "UI_BusCycleTime")]
        public ushort busCycleTime { get; set; }
        
        [global::BelneVel.Dtms.Common.Helpers.LocalizedNameAttribute("BelneVel.Dtms.EtherCat.dll", "EtherCatDtmResources", "UI_RestartModeAfterError")]
        public ECatRestartMode restartMode { get; set; }
        #region EtherCatStackOptions equality members
        
        #pragma warning disable 1591
        
        public bool Equals(EtherCatStackOptions other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return busCycleTime.Equals(other.busCycleTime) && restartMode == other.restartMode && topologyRefreshTime.Equals(other.topologyRefreshTime);
        }
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((EtherCatStackOptions) obj);
        }
        
        public override int GetHashCode()
        {
            unchecked {
                var hashCode = busCycleTime.GetHashCode();
                hashCode = (hashCode*397) ^ (int) restartMode;
                hashCode = (hashCode*397) ^ topologyRefreshTime.GetHashCode();
                return hashCode;
            }
        }
        
        public static bool operator ==(EtherCatStackOptions left, EtherCatStackOptions right)
        {
            return object.Equals(left, right);
        }
        
        public static bool operator !=(EtherCatStackOptions left, EtherCatStackOptions right)
        {
            return !object.Equals(left, right);
        }
        
        #pragma warning restore 1591
        #endregion
        
        public EtherCatStackOptions([NotNull] IEtherCatStackOptions stackOptions)
        {
            if (stackOptions == null) throw new System.ArgumentNullException(nameof(stackOptions));
            this.busCycleTime = stackOptions.BusCycleTime;
            this.topologyRefreshTime = stackOptions.TopologyRefreshTime;
            this.restartMode = stackOptions.RestartMode;
        }

        public EtherCatStackOptions()
        {
        }

        [global::BelneVel.Dtms.Common.Helpers.LocalizedNameAttribute("BelneVel.Dtms.EtherCat.dll", "EtherCatDtmResources", "UI_TopologyChangeDelay")]
        public ushort topologyRefreshTime { get; set; }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("StackOptions", "x-schema:FDTEtherCATParameterSchema.xml");
            writer.WriteAttributeString("busCycleTime", null, busCycleTime.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("restartMode", null, restartMode.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("topologyRefreshTime", null, topologyRefreshTime.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
        
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "StackOptions", "x-schema:FDTEtherCATParameterSchema.xml");
            var emptyElement = reader.IsEmptyElement;
            {
                for(var i82 = reader.AttributeCount-1; 0 <= i82; i82--)
                {
                    reader.MoveToAttribute(i82);
                    switch (string.Intern(reader.Name))
                    {
                    case "xmlns":     break;
                    case "busCycleTime":
                        busCycleTime = SerializerHelper.ReadContentAsUShort(reader);
                        break;
                    case "topologyRefreshTime":
                        topologyRefreshTime = SerializerHelper.ReadContentAsUShort(reader);
                        break;
                    case "restartMode":
                        restartMode = (ECatRestartMode)Enum.Parse(typeof(ECatRestartMode), string.Intern(reader.Value));
                        break;
                    default:
                        if (reader.Prefix == "xmlns")     break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
                if (!emptyElement)
                {
                    while (reader.Read())
                    {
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
                        case XmlNodeType.EndElement: goto exitElementLoop;
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                         }
                    }
                    exitElementLoop:;
                }
            }
        }
    }
    
    [global::BelneVel.Dtms.Common.Helpers.DetailedDifferencesPropertiesAttribute()]
    public partial class EtherCatExtensionBus : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable, System.IEquatable<EtherCatExtensionBus>
    {
        private EtherCatStackOptions stackOptionsField;
        
        public EtherCatStackOptions StackOptions
        {
            get
            {
                return this.stackOptionsField;
            }
            set
            {
                this.stackOptionsField = value;
            }
        }
        #region EtherCatExtensionBus equality members
        
        #pragma warning disable 1591
        
        public bool Equals(EtherCatExtensionBus other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return object.Equals(StackOptions, other.StackOptions);
        }
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((EtherCatExtensionBus) obj);
        }
        
        public override int GetHashCode()
        {
            return StackOptions != null ? StackOptions.GetHashCode() : 0;
        }
        
        public static bool operator ==(EtherCatExtensionBus left, EtherCatExtensionBus right)
        {
            return object.Equals(left, right);
        }
        
        public static bool operator !=(EtherCatExtensionBus left, EtherCatExtensionBus right)
        {
            return !object.Equals(left, right);
        }
        
        #pragma warning restore 1591
        #endregion
        
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        
        public void ReadXml(XmlReader reader)
        {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "EtherCatExtensionBus", "x-schema:FDTEtherCATParameterSchema.xml");
            var emptyElement = reader.IsEmptyElement;
            {
                for(var i83 = reader.AttributeCount-1; 0 <= i83; i83--)
                {
                    reader.MoveToAttribute(i83);
                    switch (string.Intern(reader.Name))
                    {
                    case "xmlns":     break;
                    default:
                        if (reader.Prefix == "xmlns")     break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                    }
                }
                if (!emptyElement)
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                            case "StackOptions":
                                StackOptions = new EtherCatStackOptions();StackOptions.ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                            }
                            break;
                        case XmlNodeType.EndElement: goto exitElementLoop;
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                         }
                    }
                    exitElementLoop:;
                }
            }
        }
        
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EtherCatExtensionBus", "x-schema:FDTEtherCATParameterSchema.xml");
            if (StackOptions != null) { StackOptions.WriteXml(writer); }
            writer.WriteEndElement();
        }

        public EtherCatExtensionBus()
        {
        }
    }
}
