#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema {
    using System;
    using System.Xml.Serialization;
    using System.Globalization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [Serializable()]
    public class ProfileRevisionPA : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public System.UInt16 profibusident_profileRevisionPA { get; set; }

        public bool profibusident_profileRevisionPASpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(global::System.Xml.XmlReader reader) {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ProfileRevisionPA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (global::System.String.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "profibusident:profileRevisionPA": {
                        this.profibusident_profileRevisionPA = global::System.UInt16.Parse(global::System.String.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        profibusident_profileRevisionPASpecified = true;
                        break;
                    }
                    default: {
                        if (reader.Prefix == "xmlns") {
                        }
                        else {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            };
            var regExprs = new global::System.Collections.Generic.List<global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch(nodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "RegExpr": {
                                        global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(regExprs, reader);
                                        break;
                                }
                                default: {
                                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            this.profibusident_RegExpr = regExprs.ToArray();
        }

        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ProfileRevisionPA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            if (profibusident_profileRevisionPASpecified) {
                writer.WriteAttributeString("profileRevisionPA", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_profileRevisionPA.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(this.profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [Serializable()]
    public class Device_man_id : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public System.UInt16 profibusident_device_man_id { get; set; }

        public bool profibusident_device_man_idSpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(global::System.Xml.XmlReader reader) {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "Device_man_id", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (global::System.String.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "profibusident:device_man_id": {
                        this.profibusident_device_man_id = global::System.UInt16.Parse(global::System.String.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        profibusident_device_man_idSpecified = true;
                        break;
                    }
                    default: {
                        if (reader.Prefix == "xmlns") {
                        }
                        else {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            };
            var regExprs = new global::System.Collections.Generic.List<global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch(nodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "RegExpr": {
                                        global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(regExprs, reader);
                                        break;
                                }
                                default: {
                                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            this.profibusident_RegExpr = regExprs.ToArray();
        }

        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Device_man_id", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            if (profibusident_device_man_idSpecified) {
                writer.WriteAttributeString("device_man_id", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_device_man_id.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(this.profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [Serializable()]
    public class Device_id : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string profibusident_device_id { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(global::System.Xml.XmlReader reader) {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "Device_id", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (global::System.String.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "profibusident:device_id": {
                        this.profibusident_device_id = global::System.String.Intern(reader.Value);
                        break;
                    }
                    default: {
                        if (reader.Prefix == "xmlns") {
                        }
                        else {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            };
            var regExprs = new global::System.Collections.Generic.List<global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch(nodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "RegExpr": {
                                        global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(regExprs, reader);
                                        break;
                                }
                                default: {
                                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            this.profibusident_RegExpr = regExprs.ToArray();
        }

        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Device_id", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            if (profibusident_device_id != null) {
                writer.WriteAttributeString("device_id", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_device_id);
            }
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(this.profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [Serializable()]
    public class ProfileSpecificTypePA : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public System.UInt16 profibusident_profileSpecificTypePA { get; set; }

        public bool profibusident_profileSpecificTypePASpecified { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr[] profibusident_RegExpr { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(global::System.Xml.XmlReader reader) {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ProfileSpecificTypePA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (global::System.String.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "profibusident:profileSpecificTypePA": {
                        this.profibusident_profileSpecificTypePA = global::System.UInt16.Parse(global::System.String.Intern(reader.Value), global::System.Globalization.CultureInfo.InvariantCulture);
                        profibusident_profileSpecificTypePASpecified = true;
                        break;
                    }
                    default: {
                        if (reader.Prefix == "xmlns") {
                        }
                        else {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            };
            var regExprs = new global::System.Collections.Generic.List<global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.RegExpr>();
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch(nodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "RegExpr": {
                                        global::BelneVel.Dtms.Common.SerializerHelper.ReadNew(regExprs, reader);
                                        break;
                                }
                                default: {
                                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            this.profibusident_RegExpr = regExprs.ToArray();
        }

        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ProfileSpecificTypePA", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            if (profibusident_profileSpecificTypePASpecified) {
                writer.WriteAttributeString("profileSpecificTypePA", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_profileSpecificTypePA.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            }
            global::BelneVel.Dtms.Common.SerializerHelper.WriteXml(this.profibusident_RegExpr, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [Serializable()]
    public class ManufacturerSpecificExtension : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string profibusident_manufacturerSpecificExtension { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(global::System.Xml.XmlReader reader) {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "ManufacturerSpecificExtension", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (global::System.String.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "profibusident:manufacturerSpecificExtension": {
                        this.profibusident_manufacturerSpecificExtension = global::System.String.Intern(reader.Value);
                        break;
                    }
                    default: {
                        if (reader.Prefix == "xmlns") {
                        }
                        else {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            };
            SerializerHelper.ExpectAttribute(this.profibusident_manufacturerSpecificExtension == null, "manufacturerSpecificExtension");
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch(nodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                default: {
                                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }

        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ManufacturerSpecificExtension", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("manufacturerSpecificExtension", "x-schema:FDTProfibusIdentSchema.xml", this.profibusident_manufacturerSpecificExtension);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [Serializable()]
    public class DeviceIdentification_DP : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.idDTMSupportLevel profibusident_idDTMSupportLevel { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdBusProtocol IdBusProtocol { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdTypeID IdTypeID { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ManufacturerSpecificExtension ManufacturerSpecificExtension { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(global::System.Xml.XmlReader reader) {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "DeviceIdentification_DP", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasSupportLevel = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (global::System.String.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "profibusident:idDTMSupportLevel": {
                        this.profibusident_idDTMSupportLevel = global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.EnumerationHelper.ParseidDTMSupportLevel(global::System.String.Intern(reader.Value));
                        hasSupportLevel = true;
                        break;
                    }
                    default: {
                        if (reader.Prefix == "xmlns") {
                        }
                        else {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            };
            SerializerHelper.ExpectAttribute(!hasSupportLevel, "idDTMSupportLevel");
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch(nodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "IdBusProtocol": {
                                    this.IdBusProtocol = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdBusProtocol();
                                    this.IdBusProtocol.ReadXml(reader);
                                    break;
                                }
                                case "IdTypeID": {
                                    this.IdTypeID = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdTypeID();
                                    this.IdTypeID.ReadXml(reader);
                                    break;
                                }
                                case "ManufacturerSpecificExtension": {
                                    this.ManufacturerSpecificExtension = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ManufacturerSpecificExtension();
                                    this.ManufacturerSpecificExtension.ReadXml(reader);
                                    break;
                                }
                                default: {
                                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
            SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
        }

        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DeviceIdentification_DP", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("idDTMSupportLevel", "x-schema:FDTProfibusIdentSchema.xml", global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.EnumerationHelper.ToString(this.profibusident_idDTMSupportLevel));
            if (this.IdBusProtocol != null) {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.IdTypeID != null) {
                this.IdTypeID.WriteXml(writer);
            }
            if (this.ManufacturerSpecificExtension != null) {
                this.ManufacturerSpecificExtension.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [Serializable()]
    public class DeviceIdentification_IM : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.idDTMSupportLevel profibusident_idDTMSupportLevel { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdTypeID IdTypeID { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdBusProtocol IdBusProtocol { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.Manufacturer_id Manufacturer_id { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.Order_id Order_id { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdHardwareRevision IdHardwareRevision { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdSoftwareRevision IdSoftwareRevision { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ProfileID ProfileID { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ProfileSpecificType ProfileSpecificType { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ImVersion ImVersion { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ImSupported ImSupported { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ManufacturerSpecificExtension ManufacturerSpecificExtension { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(global::System.Xml.XmlReader reader) {
            global::BelneVel.Dtms.Common.SerializerHelper.Expect(reader, global::System.Xml.XmlNodeType.Element, "DeviceIdentification_IM", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasSupportLevel = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (global::System.String.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "profibusident:idDTMSupportLevel": {
                        this.profibusident_idDTMSupportLevel = global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.EnumerationHelper.ParseidDTMSupportLevel(global::System.String.Intern(reader.Value));
                        hasSupportLevel = true;
                        break;
                    }
                    default: {
                        if (reader.Prefix == "xmlns") {
                        }
                        else {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            };
            SerializerHelper.ExpectAttribute(!hasSupportLevel, "idDTMSupportLevel");
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType == global::System.Xml.XmlNodeType.EndElement) {
                        break;
                    }
                    switch(nodeType) {
                        case global::System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "IdTypeID": {
                                    this.IdTypeID = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdTypeID();
                                    this.IdTypeID.ReadXml(reader);
                                    break;
                                }
                                case "IdBusProtocol": {
                                    this.IdBusProtocol = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdBusProtocol();
                                    this.IdBusProtocol.ReadXml(reader);
                                    break;
                                }
                                case "Manufacturer_id": {
                                    this.Manufacturer_id = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.Manufacturer_id();
                                    this.Manufacturer_id.ReadXml(reader);
                                    break;
                                }
                                case "Order_id": {
                                    this.Order_id = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.Order_id();
                                    this.Order_id.ReadXml(reader);
                                    break;
                                }
                                case "IdHardwareRevision": {
                                    this.IdHardwareRevision = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdHardwareRevision();
                                    this.IdHardwareRevision.ReadXml(reader);
                                    break;
                                }
                                case "IdSoftwareRevision": {
                                    this.IdSoftwareRevision = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.IdSoftwareRevision();
                                    this.IdSoftwareRevision.ReadXml(reader);
                                    break;
                                }
                                case "ProfileID": {
                                    this.ProfileID = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ProfileID();
                                    this.ProfileID.ReadXml(reader);
                                    break;
                                }
                                case "ProfileSpecificType": {
                                    this.ProfileSpecificType = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ProfileSpecificType();
                                    this.ProfileSpecificType.ReadXml(reader);
                                    break;
                                }
                                case "ImVersion": {
                                    this.ImVersion = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ImVersion();
                                    this.ImVersion.ReadXml(reader);
                                    break;
                                }
                                case "ImSupported": {
                                    this.ImSupported = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ImSupported();
                                    this.ImSupported.ReadXml(reader);
                                    break;
                                }
                                case "ManufacturerSpecificExtension": {
                                    this.ManufacturerSpecificExtension = new global::BelneVel.Dtms.Common.Xml.FDTProfibusDeviceTypeIdentSchema.ManufacturerSpecificExtension();
                                    this.ManufacturerSpecificExtension.ReadXml(reader);
                                    break;
                                }
                                default: {
                                    global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case global::System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
            SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
            SerializerHelper.ExpectElement(this.Manufacturer_id == null, "Manufacturer_id");
            SerializerHelper.ExpectElement(this.Order_id == null, "Order_id");
            SerializerHelper.ExpectElement(this.IdHardwareRevision == null, "IdHardwareRevision");
            SerializerHelper.ExpectElement(this.IdSoftwareRevision == null, "IdSoftwareRevision");
            SerializerHelper.ExpectElement(this.ProfileID == null, "ProfileID");
            SerializerHelper.ExpectElement(this.ProfileSpecificType == null, "ProfileSpecificType");
            SerializerHelper.ExpectElement(this.ImVersion == null, "ImVersion");
            SerializerHelper.ExpectElement(this.ImSupported == null, "ImSupported");
        }

        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DeviceIdentification_IM", "x-schema:FDTProfibusDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("idDTMSupportLevel", "x-schema:FDTProfibusIdentSchema.xml", global::BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.EnumerationHelper.ToString(this.profibusident_idDTMSupportLevel));
            if (this.IdTypeID != null) {
                this.IdTypeID.WriteXml(writer);
            }
            if (this.IdBusProtocol != null) {
                this.IdBusProtocol.WriteXml(writer);
            }
            if (this.Manufacturer_id != null) {
                this.Manufacturer_id.WriteXml(writer);
            }
            if (this.Order_id != null) {
                this.Order_id.WriteXml(writer);
            }
            if (this.IdHardwareRevision != null) {
                this.IdHardwareRevision.WriteXml(writer);
            }
            if (this.IdSoftwareRevision != null) {
                this.IdSoftwareRevision.WriteXml(writer);
            }
            if (this.ProfileID != null) {
                this.ProfileID.WriteXml(writer);
            }
            if (this.ProfileSpecificType != null) {
                this.ProfileSpecificType.WriteXml(writer);
            }
            if (this.ImVersion != null) {
                this.ImVersion.WriteXml(writer);
            }
            if (this.ImSupported != null) {
                this.ImSupported.WriteXml(writer);
            }
            if (this.ManufacturerSpecificExtension != null) {
                this.ManufacturerSpecificExtension.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
