using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;
using BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema;

namespace BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema {
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DeviceIdentification_PA : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public idDTMSupportLevel profibusident_idDTMSupportLevel {
            get;
            set;
        }
        
        public IdTypeID IdTypeID {
            get;
            set;
        }
        
        public IdBusProtocol IdBusProtocol {
            get;
            set;
        }
        
        public IdSoftwareRevisionPA IdSoftwareRevisionPA {
            get;
            set;
        }
        
        public IdHardwareRevisionPA IdHardwareRevisionPA {
            get;
            set;
        }
        
        public ProfileRevisionPA ProfileRevisionPA {
            get;
            set;
        }
        
        public Device_man_id Device_man_id {
            get;
            set;
        }
        
        public Device_id Device_id {
            get;
            set;
        }
        
        public ProfileSpecificTypePA ProfileSpecificTypePA {
            get;
            set;
        }
        
        public ManufacturerSpecificExtension ManufacturerSpecificExtension {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentification_PA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool seen_profibusident_idDTMSupportLevel = false;
            for (int ii = reader.AttributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                case "xmlns" : continue;
                case "profibusident:idDTMSupportLevel" :
                    this.profibusident_idDTMSupportLevel = global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.EnumerationHelper.ParseidDTMSupportLevel(string.Intern(reader.Value));
                    seen_profibusident_idDTMSupportLevel = true;
                    continue;
                default :
                    if (reader.Prefix == "xmlns") {
                    }
                    else {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    continue;
                }
            }
            SerializerHelper.ExpectAttribute(!seen_profibusident_idDTMSupportLevel, "idDTMSupportLevel");
            if (isEmptyElement) {
                SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
                SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
                SerializerHelper.ExpectElement(this.IdSoftwareRevisionPA == null, "IdSoftwareRevisionPA");
                SerializerHelper.ExpectElement(this.IdHardwareRevisionPA == null, "IdHardwareRevisionPA");
                SerializerHelper.ExpectElement(this.ProfileRevisionPA == null, "ProfileRevisionPA");
                SerializerHelper.ExpectElement(this.Device_man_id == null, "Device_man_id");
                SerializerHelper.ExpectElement(this.Device_id == null, "Device_id");
                SerializerHelper.ExpectElement(this.ProfileSpecificTypePA == null, "ProfileSpecificTypePA");
                return;
            }
            while (reader.Read()) {
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (reader.NodeType) {
                case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                    case "IdTypeID":
                        this.IdTypeID = new IdTypeID();
                        this.IdTypeID.ReadXml(reader);
                        continue;
                    case "IdBusProtocol":
                        this.IdBusProtocol = new IdBusProtocol();
                        this.IdBusProtocol.ReadXml(reader);
                        continue;
                    case "IdSoftwareRevisionPA":
                        this.IdSoftwareRevisionPA = new IdSoftwareRevisionPA();
                        this.IdSoftwareRevisionPA.ReadXml(reader);
                        continue;
                    case "IdHardwareRevisionPA":
                        this.IdHardwareRevisionPA = new IdHardwareRevisionPA();
                        this.IdHardwareRevisionPA.ReadXml(reader);
                        continue;
                    case "ProfileRevisionPA":
                        this.ProfileRevisionPA = new ProfileRevisionPA();
                        this.ProfileRevisionPA.ReadXml(reader);
                        continue;
                    case "Device_man_id":
                        this.Device_man_id = new Device_man_id();
                        this.Device_man_id.ReadXml(reader);
                        continue;
                    case "Device_id":
                        this.Device_id = new Device_id();
                        this.Device_id.ReadXml(reader);
                        continue;
                    case "ProfileSpecificTypePA":
                        this.ProfileSpecificTypePA = new ProfileSpecificTypePA();
                        this.ProfileSpecificTypePA.ReadXml(reader);
                        continue;
                    case "ManufacturerSpecificExtension":
                        this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
                        this.ManufacturerSpecificExtension.ReadXml(reader);
                        continue;
                    default:
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                case System.Xml.XmlNodeType.Whitespace:
                    continue;
                case System.Xml.XmlNodeType.Comment:
                    continue;
                default:
                    SerializerHelper.UnexpectedNodeType(reader);
                    continue;
                }
            }
            SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
            SerializerHelper.ExpectElement(this.IdSoftwareRevisionPA == null, "IdSoftwareRevisionPA");
            SerializerHelper.ExpectElement(this.IdHardwareRevisionPA == null, "IdHardwareRevisionPA");
            SerializerHelper.ExpectElement(this.ProfileRevisionPA == null, "ProfileRevisionPA");
            SerializerHelper.ExpectElement(this.Device_man_id == null, "Device_man_id");
            SerializerHelper.ExpectElement(this.Device_id == null, "Device_id");
            SerializerHelper.ExpectElement(this.ProfileSpecificTypePA == null, "ProfileSpecificTypePA");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DeviceIdentification_PA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("idDTMSupportLevel", "x-schema:FDTProfibusIdentSchema.xml", global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.EnumerationHelper.ToString(this.profibusident_idDTMSupportLevel));
            if ((this.IdTypeID != null)) {
                this.IdTypeID.WriteXml(writer);
            }
            if ((this.IdBusProtocol != null)) {
                this.IdBusProtocol.WriteXml(writer);
            }
            if ((this.IdSoftwareRevisionPA != null)) {
                this.IdSoftwareRevisionPA.WriteXml(writer);
            }
            if ((this.IdHardwareRevisionPA != null)) {
                this.IdHardwareRevisionPA.WriteXml(writer);
            }
            if ((this.ProfileRevisionPA != null)) {
                this.ProfileRevisionPA.WriteXml(writer);
            }
            if ((this.Device_man_id != null)) {
                this.Device_man_id.WriteXml(writer);
            }
            if ((this.Device_id != null)) {
                this.Device_id.WriteXml(writer);
            }
            if ((this.ProfileSpecificTypePA != null)) {
                this.ProfileSpecificTypePA.WriteXml(writer);
            }
            if ((this.ManufacturerSpecificExtension != null)) {
                this.ManufacturerSpecificExtension.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DeviceIdentifications : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public System.Guid fdt_busCategory {
            get;
            set;
        }
        
        public DeviceIdentification_DP[] DeviceIdentification_DP {
            get;
            set;
        }
        
        public DeviceIdentification_IM[] DeviceIdentification_IM {
            get;
            set;
        }
        
        public DeviceIdentification_PA[] DeviceIdentification_PA {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentifications", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool seen_fdt_busCategory = false;
            for (int ii = reader.AttributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                case "xmlns" : continue;
                case "fdt:busCategory" :
                    this.fdt_busCategory = new System.Guid(string.Intern(reader.Value));
                    seen_fdt_busCategory = true;
                    continue;
                default :
                    if (reader.Prefix == "xmlns") {
                    }
                    else {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    continue;
                }
            }
            SerializerHelper.ExpectAttribute(!seen_fdt_busCategory, "busCategory");
            System.Collections.Generic.List<DeviceIdentification_DP> arr1 = new System.Collections.Generic.List<DeviceIdentification_DP>();
            System.Collections.Generic.List<DeviceIdentification_IM> arr2 = new System.Collections.Generic.List<DeviceIdentification_IM>();
            System.Collections.Generic.List<DeviceIdentification_PA> arr3 = new System.Collections.Generic.List<DeviceIdentification_PA>();
            if (isEmptyElement) {
                this.DeviceIdentification_DP = arr1.ToArray();
                this.DeviceIdentification_IM = arr2.ToArray();
                this.DeviceIdentification_PA = arr3.ToArray();
                return;
            }
            while (reader.Read()) {
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (reader.NodeType) {
                case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                    case "DeviceIdentification_DP":
                        SerializerHelper.ReadNew(arr1, reader);
                        continue;
                    case "DeviceIdentification_IM":
                        SerializerHelper.ReadNew(arr2, reader);
                        continue;
                    case "DeviceIdentification_PA":
                        SerializerHelper.ReadNew(arr3, reader);
                        continue;
                    default:
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                case System.Xml.XmlNodeType.Whitespace:
                    continue;
                case System.Xml.XmlNodeType.Comment:
                    continue;
                default:
                    SerializerHelper.UnexpectedNodeType(reader);
                    continue;
                }
            }
            this.DeviceIdentification_DP = arr1.ToArray();
            this.DeviceIdentification_IM = arr2.ToArray();
            this.DeviceIdentification_PA = arr3.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DeviceIdentifications", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("busCategory", "x-schema:FDTDataTypesSchema.xml", this.fdt_busCategory.ToString());
            SerializerHelper.WriteXml(this.DeviceIdentification_DP, writer, null, null);
            SerializerHelper.WriteXml(this.DeviceIdentification_IM, writer, null, null);
            SerializerHelper.WriteXml(this.DeviceIdentification_PA, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class FDTProfibusDeviceTypeIdentRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public DeviceIdentifications DeviceIdentifications {
            get;
            set;
        }
        
        public static FDTProfibusDeviceTypeIdentRoot Parse(string value) {
            return SerializerHelper.Parse<FDTProfibusDeviceTypeIdentRoot>(value);
        }
        
        public static FDTProfibusDeviceTypeIdentRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTProfibusDeviceTypeIdentRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        
        public override string ToString() {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable)this);
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int ii = reader.AttributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                case "xmlns" : continue;
                default :
                    if (reader.Prefix == "xmlns") {
                    }
                    else {
                        SerializerHelper.UnexpectedAttribute(reader);
                    }
                    continue;
                }
            }
            if (isEmptyElement) {
                SerializerHelper.ExpectElement(this.DeviceIdentifications == null, "DeviceIdentifications");
                return;
            }
            while (reader.Read()) {
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    break;
                }
                switch (reader.NodeType) {
                case System.Xml.XmlNodeType.Element:
                    switch (reader.LocalName) {
                    case "DeviceIdentifications":
                        this.DeviceIdentifications = new DeviceIdentifications();
                        this.DeviceIdentifications.ReadXml(reader);
                        continue;
                    default:
                        SerializerHelper.UnexpectedElement(reader);
                        continue;
                    }
                case System.Xml.XmlNodeType.Whitespace:
                    continue;
                case System.Xml.XmlNodeType.Comment:
                    continue;
                default:
                    SerializerHelper.UnexpectedNodeType(reader);
                    continue;
                }
            }
            SerializerHelper.ExpectElement(this.DeviceIdentifications == null, "DeviceIdentifications");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "profibusident", null, "x-schema:FDTProfibusIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ((this.DeviceIdentifications != null)) {
                this.DeviceIdentifications.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
