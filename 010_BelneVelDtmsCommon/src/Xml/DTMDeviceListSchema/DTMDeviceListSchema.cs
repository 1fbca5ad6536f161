namespace BelneVel.Dtms.Common.Xml.DTMDeviceListSchema {
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BusAddressList : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public BusAddress[] BusAddress {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BusAddressList", "x-schema:DTMDeviceListSchema.xml");
            bool empty = reader.IsEmptyElement;
            // read attributes
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            System.Collections.Generic.List<BusAddress> PList_BusAddress = new System.Collections.Generic.List<BusAddress>();
            if ((empty == false)) {
                while (reader.Read()) {
                    System.Xml.XmlNodeType nt = reader.NodeType;
                    if ((nt == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    if ((nt == System.Xml.XmlNodeType.Element)) {
                        switch (reader.LocalName) {
                            case "BusAddress":
                                SerializerHelper.ReadNew(PList_BusAddress, reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        continue;
                    }
                    if ((nt != System.Xml.XmlNodeType.Comment)) {
                        if ((nt != System.Xml.XmlNodeType.Whitespace)) {
                            SerializerHelper.UnexpectedNodeType(reader);
                        }
                    }
                }
            }
            this.BusAddress = PList_BusAddress.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("BusAddressList", "x-schema:DTMDeviceListSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            SerializerHelper.WriteXml(this.BusAddress, writer);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Device : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string fdt_systemTag {
            get;
            set;
        }
        
        public errorInfo errorInfo {
            get;
            set;
        }
        
        public bool errorInfoSpecified {
            get;
            set;
        }
        
        public string errorDescription {
            get;
            set;
        }
        
        public BusAddressList BusAddressList {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Device", "x-schema:DTMDeviceListSchema.xml");
            bool empty = reader.IsEmptyElement;
            // read attributes
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:systemTag":
                        fdt_systemTag = string.Intern(reader.Value);
                        continue;
                    case "errorInfo":
                        this.errorInfo = EnumerationHelper.ParseerrorInfo(string.Intern(reader.Value));
                        this.errorInfoSpecified = true;
                        continue;
                    case "errorDescription":
                        errorDescription = string.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute((this.fdt_systemTag == null), "systemTag");
            if ((empty == false)) {
                while (reader.Read()) {
                    System.Xml.XmlNodeType nt = reader.NodeType;
                    if ((nt == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    if ((nt == System.Xml.XmlNodeType.Element)) {
                        switch (reader.LocalName) {
                            case "BusAddressList":
                                this.BusAddressList = new BusAddressList();
                                this.BusAddressList.ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        continue;
                    }
                    if ((nt != System.Xml.XmlNodeType.Comment)) {
                        if ((nt != System.Xml.XmlNodeType.Whitespace)) {
                            SerializerHelper.UnexpectedNodeType(reader);
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement((this.BusAddressList == null), "BusAddressList");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Device", "x-schema:DTMDeviceListSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("systemTag", "x-schema:FDTDataTypesSchema.xml", this.fdt_systemTag);
            if (this.errorInfoSpecified) {
                writer.WriteAttributeString("errorInfo", EnumerationHelper.ToString(this.errorInfo));
            }
            if ((this.errorDescription != null)) {
                writer.WriteAttributeString("errorDescription", this.errorDescription);
            }
            if ((this.BusAddressList != null)) {
                this.BusAddressList.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DeviceList : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public errorInfo errorInfo {
            get;
            set;
        }
        
        public bool errorInfoSpecified {
            get;
            set;
        }
        
        public string errorDescription {
            get;
            set;
        }
        
        public showUserInterface showUserInterface {
            get;
            set;
        }
        
        public bool showUserInterfaceSpecified {
            get;
            set;
        }
        
        public Device[] Device {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceList", "x-schema:DTMDeviceListSchema.xml");
            bool empty = reader.IsEmptyElement;
            // read attributes
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "errorInfo":
                        this.errorInfo = EnumerationHelper.ParseerrorInfo(string.Intern(reader.Value));
                        this.errorInfoSpecified = true;
                        continue;
                    case "errorDescription":
                        errorDescription = string.Intern(reader.Value);
                        continue;
                    case "showUserInterface":
                        this.showUserInterface = EnumerationHelper.ParseshowUserInterface(string.Intern(reader.Value));
                        this.showUserInterfaceSpecified = true;
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            System.Collections.Generic.List<Device> PList_Device = new System.Collections.Generic.List<Device>();
            if ((empty == false)) {
                while (reader.Read()) {
                    System.Xml.XmlNodeType nt = reader.NodeType;
                    if ((nt == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    if ((nt == System.Xml.XmlNodeType.Element)) {
                        switch (reader.LocalName) {
                            case "Device":
                                SerializerHelper.ReadNew(PList_Device, reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        continue;
                    }
                    if ((nt != System.Xml.XmlNodeType.Comment)) {
                        if ((nt != System.Xml.XmlNodeType.Whitespace)) {
                            SerializerHelper.UnexpectedNodeType(reader);
                        }
                    }
                }
            }
            this.Device = PList_Device.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DeviceList", "x-schema:DTMDeviceListSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.errorInfoSpecified) {
                writer.WriteAttributeString("errorInfo", EnumerationHelper.ToString(this.errorInfo));
            }
            if ((this.errorDescription != null)) {
                writer.WriteAttributeString("errorDescription", this.errorDescription);
            }
            if (this.showUserInterfaceSpecified) {
                writer.WriteAttributeString("showUserInterface", EnumerationHelper.ToString(this.showUserInterface));
            }
            SerializerHelper.WriteXml(this.Device, writer);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMDeviceListRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public DeviceList DeviceList {
            get;
            set;
        }
        
        public static DTMDeviceListRoot Parse(string value) {
            return SerializerHelper.Parse<DTMDeviceListRoot>(value);
        }
        
        public static DTMDeviceListRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMDeviceListRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
        
        public override string ToString() {
            return SerializerHelper.ToString(this);
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMDeviceListSchema.xml");
            bool empty = reader.IsEmptyElement;
            // read attributes
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            if ((empty == false)) {
                while (reader.Read()) {
                    System.Xml.XmlNodeType nt = reader.NodeType;
                    if ((nt == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    if ((nt == System.Xml.XmlNodeType.Element)) {
                        switch (reader.LocalName) {
                            case "DeviceList":
                                this.DeviceList = new DeviceList();
                                this.DeviceList.ReadXml(reader);
                                break;
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                break;
                        }
                        continue;
                    }
                    if ((nt != System.Xml.XmlNodeType.Comment)) {
                        if ((nt != System.Xml.XmlNodeType.Whitespace)) {
                            SerializerHelper.UnexpectedNodeType(reader);
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement((this.DeviceList == null), "DeviceList");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:DTMDeviceListSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if ((this.DeviceList != null)) {
                this.DeviceList.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

    internal static class EnumerationHelper {
        internal static showUserInterface ParseshowUserInterface(string value) {
            if ((value == "openUserInterface")) {
                return showUserInterface.openUserInterface;
            }
            if ((value == "noUserInterface")) {
                return showUserInterface.noUserInterface;
            }
            if ((value == "setNextValidAddress")) {
                return showUserInterface.setNextValidAddress;
            }
            throw (new System.InvalidOperationException((value + " is invalid for showUserInterface")));
        }

        internal static string ToString(this showUserInterface value) {
            switch(value) {
                case showUserInterface.openUserInterface:
                    return ("openUserInterface");
                case showUserInterface.noUserInterface:
                    return ("noUserInterface");
                case showUserInterface.setNextValidAddress:
                    return ("setNextValidAddress");
                default:
                    throw (new System.InvalidOperationException((value + " is invalid fo showUserInterface")));
            }
        }

        internal static errorInfo ParseerrorInfo(string value) {
            if ((value == "ok")) {
                return errorInfo.ok;
            }
            if ((value == "failedToSet")) {
                return errorInfo.failedToSet;
            }
            if ((value == "failedDuplicateAddress")) {
                return errorInfo.failedDuplicateAddress;
            }
            if ((value == "cancelled")) {
                return errorInfo.cancelled;
            }
            if ((value == "dtmSpecificError")) {
                return errorInfo.dtmSpecificError;
            }
            throw (new System.InvalidOperationException((value + " is invalid for errorInfo")));
        }

        internal static string ToString(this errorInfo value) {
            switch(value) {
                case errorInfo.ok:
                    return ("ok");
                case errorInfo.failedToSet:
                    return ("failedToSet");
                case errorInfo.failedDuplicateAddress:
                    return ("failedDuplicateAddress");
                case errorInfo.cancelled:
                    return ("cancelled");
                case errorInfo.dtmSpecificError:
                    return ("dtmSpecificError");
                default:
                    throw (new System.InvalidOperationException((value + " is invalid fo errorInfo")));
            }
        }
    }
}
