using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DtmDeviceType : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        private string nodeIdField;
        
        private bool readAccessField;
        
        private bool readAccessFieldSpecified;
        
        private bool writeAccessField;
        
        private bool writeAccessFieldSpecified;
        
        private uint manufacturerIdField;
        
        private bool manufacturerIdFieldSpecified;
        
        private uint deviceTypeIdField;
        
        private bool deviceTypeIdFieldSpecified;
        
        private string subDeviceTypeField;
        
        private string deviceTypeInformationField;
        
        private string deviceTypeInformationPathField;
        
        private classificationId classificationIdField;
        
        private bool classificationIdFieldSpecified;
        
        private System.Guid dtmDevTypeIDField;
        
        private bool dtmDevTypeIDFieldSpecified;
        
        private uint dtmDevTypeIDVersionField;
        
        private bool dtmDevTypeIDVersionFieldSpecified;
        
        private VersionInformation VersionInformationField;
        
        private SupportedLanguages SupportedLanguagesField;
        
        private BusCategories BusCategoriesField;
        
        private DeviceIcon[] DeviceIconField;
        
        private DtmDocuments DtmDocumentsField;
        
        private DeviceBitmap[] DeviceBitmapField;
        
        private ClassificationIds ClassificationIdsField;
        
        private DataSetFormats DataSetFormatsField;
        
        private DeviceTypeVariants DeviceTypeVariantsField;
        
        private DeviceTypeVariant DeviceTypeVariantField;
        
        public DtmDeviceType() {
            this.readAccessField = true;
        }
        
        public string nodeId {
            get {
                return this.nodeIdField;
            }
            set {
                this.nodeIdField = value;
            }
        }
        
        public bool readAccess {
            get {
                return this.readAccessField;
            }
            set {
                this.readAccessField = value;
            }
        }
        
        public bool readAccessSpecified {
            get {
                return this.readAccessFieldSpecified;
            }
            set {
                this.readAccessFieldSpecified = value;
            }
        }
        
        public bool writeAccess {
            get {
                return this.writeAccessField;
            }
            set {
                this.writeAccessField = value;
            }
        }
        
        public bool writeAccessSpecified {
            get {
                return this.writeAccessFieldSpecified;
            }
            set {
                this.writeAccessFieldSpecified = value;
            }
        }
        
        public uint manufacturerId {
            get {
                return this.manufacturerIdField;
            }
            set {
                this.manufacturerIdField = value;
            }
        }
        
        public bool manufacturerIdSpecified {
            get {
                return this.manufacturerIdFieldSpecified;
            }
            set {
                this.manufacturerIdFieldSpecified = value;
            }
        }
        
        public uint deviceTypeId {
            get {
                return this.deviceTypeIdField;
            }
            set {
                this.deviceTypeIdField = value;
            }
        }
        
        public bool deviceTypeIdSpecified {
            get {
                return this.deviceTypeIdFieldSpecified;
            }
            set {
                this.deviceTypeIdFieldSpecified = value;
            }
        }
        
        public string subDeviceType {
            get {
                return this.subDeviceTypeField;
            }
            set {
                this.subDeviceTypeField = value;
            }
        }
        
        public string deviceTypeInformation {
            get {
                return this.deviceTypeInformationField;
            }
            set {
                this.deviceTypeInformationField = value;
            }
        }
        
        public string deviceTypeInformationPath {
            get {
                return this.deviceTypeInformationPathField;
            }
            set {
                this.deviceTypeInformationPathField = value;
            }
        }
        
        public classificationId classificationId {
            get {
                return this.classificationIdField;
            }
            set {
                this.classificationIdField = value;
            }
        }
        
        public bool classificationIdSpecified {
            get {
                return this.classificationIdFieldSpecified;
            }
            set {
                this.classificationIdFieldSpecified = value;
            }
        }
        
        public System.Guid dtmDevTypeID {
            get {
                return this.dtmDevTypeIDField;
            }
            set {
                this.dtmDevTypeIDField = value;
            }
        }
        
        public bool dtmDevTypeIDSpecified {
            get {
                return this.dtmDevTypeIDFieldSpecified;
            }
            set {
                this.dtmDevTypeIDFieldSpecified = value;
            }
        }
        
        public uint dtmDevTypeIDVersion {
            get {
                return this.dtmDevTypeIDVersionField;
            }
            set {
                this.dtmDevTypeIDVersionField = value;
            }
        }
        
        public bool dtmDevTypeIDVersionSpecified {
            get {
                return this.dtmDevTypeIDVersionFieldSpecified;
            }
            set {
                this.dtmDevTypeIDVersionFieldSpecified = value;
            }
        }
        
        public VersionInformation VersionInformation {
            get {
                return this.VersionInformationField;
            }
            set {
                this.VersionInformationField = value;
            }
        }
        
        public SupportedLanguages SupportedLanguages {
            get {
                return this.SupportedLanguagesField;
            }
            set {
                this.SupportedLanguagesField = value;
            }
        }
        
        public BusCategories BusCategories {
            get {
                return this.BusCategoriesField;
            }
            set {
                this.BusCategoriesField = value;
            }
        }
        
        public DeviceIcon[] DeviceIcon {
            get {
                return this.DeviceIconField;
            }
            set {
                this.DeviceIconField = value;
            }
        }
        
        public DtmDocuments DtmDocuments {
            get {
                return this.DtmDocumentsField;
            }
            set {
                this.DtmDocumentsField = value;
            }
        }
        
        public DeviceBitmap[] DeviceBitmap {
            get {
                return this.DeviceBitmapField;
            }
            set {
                this.DeviceBitmapField = value;
            }
        }
        
        public ClassificationIds ClassificationIds {
            get {
                return this.ClassificationIdsField;
            }
            set {
                this.ClassificationIdsField = value;
            }
        }
        
        public DataSetFormats DataSetFormats {
            get {
                return this.DataSetFormatsField;
            }
            set {
                this.DataSetFormatsField = value;
            }
        }
        
        public DeviceTypeVariants DeviceTypeVariants {
            get {
                return this.DeviceTypeVariantsField;
            }
            set {
                this.DeviceTypeVariantsField = value;
            }
        }
        
        public DeviceTypeVariant DeviceTypeVariant {
            get {
                return this.DeviceTypeVariantField;
            }
            set {
                this.DeviceTypeVariantField = value;
            }
        }
        
        public global::System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(global::System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DtmDeviceType", "x-schema:FDTDataTypesSchema.xml");
            var isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; 0 <= i; i -= 1) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        continue;
                    case "readAccess":
                        this.readAccess = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.readAccessSpecified = true;
                        continue;
                    case "writeAccess":
                        this.writeAccess = XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.writeAccessSpecified = true;
                        continue;
                    case "manufacturerId":
                        this.manufacturerId = UInt32.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.manufacturerIdSpecified = true;
                        continue;
                    case "deviceTypeId":
                        this.deviceTypeId = UInt32.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.deviceTypeIdSpecified = true;
                        continue;
                    case "subDeviceType":
                        this.subDeviceType = string.Intern(reader.Value);
                        continue;
                    case "deviceTypeInformation":
                        this.deviceTypeInformation = string.Intern(reader.Value);
                        continue;
                    case "deviceTypeInformationPath":
                        this.deviceTypeInformationPath = string.Intern(reader.Value);
                        continue;
                    case "classificationId":
                        this.classificationId = EnumerationHelper.ParseclassificationId(string.Intern(reader.Value));
                        this.classificationIdSpecified = true;
                        continue;
                    case "dtmDevTypeID":
                        this.dtmDevTypeID = new System.Guid(string.Intern(reader.Value));
                        this.dtmDevTypeIDSpecified = true;
                        continue;
                    case "dtmDevTypeIDVersion":
                        this.dtmDevTypeIDVersion = UInt32.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.dtmDevTypeIDVersionSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            var deviceIcons = new List<DeviceIcon>();
            var deviceBitmaps = new List<DeviceBitmap>();
            if (!isEmpty) {
                while (reader.Read()) {
                    var nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (nodeType) {
                        case XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "VersionInformation":
                                    this.VersionInformation = new VersionInformation();
                                    this.VersionInformation.ReadXml(reader);
                                    continue;
                                case "SupportedLanguages":
                                    this.SupportedLanguages = new SupportedLanguages();
                                    this.SupportedLanguages.ReadXml(reader);
                                    continue;
                                case "BusCategories":
                                    this.BusCategories = new BusCategories();
                                    this.BusCategories.ReadXml(reader);
                                    continue;
                                case "DeviceIcon":
                                    SerializerHelper.ReadNew(deviceIcons, reader);
                                    continue;
                                case "DtmDocuments":
                                    this.DtmDocuments = new DtmDocuments();
                                    this.DtmDocuments.ReadXml(reader);
                                    continue;
                                case "DeviceBitmap":
                                    SerializerHelper.ReadNew(deviceBitmaps, reader);
                                    continue;
                                case "ClassificationIds":
                                    this.ClassificationIds = new ClassificationIds();
                                    this.ClassificationIds.ReadXml(reader);
                                    continue;
                                case "DataSetFormats":
                                    this.DataSetFormats = new DataSetFormats();
                                    this.DataSetFormats.ReadXml(reader);
                                    continue;
                                case "DeviceTypeVariants":
                                    this.DeviceTypeVariants = new DeviceTypeVariants();
                                    this.DeviceTypeVariants.ReadXml(reader);
                                    continue;
                                case "DeviceTypeVariant":
                                    this.DeviceTypeVariant = new DeviceTypeVariant();
                                    this.DeviceTypeVariant.ReadXml(reader);
                                    continue;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }
                        case XmlNodeType.Comment:
                            continue;
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.VersionInformation == null, "VersionInformation");
            SerializerHelper.ExpectElement(this.SupportedLanguages == null, "SupportedLanguages");
            this.DeviceIcon = deviceIcons.ToArray();
            this.DeviceBitmap = deviceBitmaps.ToArray();
        }
        
        public void WriteXml(global::System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmDeviceType", "x-schema:FDTDataTypesSchema.xml");
            if (nodeId != null) {
                writer.WriteAttributeString("nodeId", null, nodeId);
            }
            if (readAccessSpecified) {
                writer.WriteAttributeString("readAccess", null, SerializerHelper.ToString(readAccess));
            }
            if (writeAccessSpecified) {
                writer.WriteAttributeString("writeAccess", null, SerializerHelper.ToString(writeAccess));
            }
            if (manufacturerIdSpecified) {
                writer.WriteAttributeString("manufacturerId", null, manufacturerId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (deviceTypeIdSpecified) {
                writer.WriteAttributeString("deviceTypeId", null, deviceTypeId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (subDeviceType != null) {
                writer.WriteAttributeString("subDeviceType", null, subDeviceType);
            }
            if (deviceTypeInformation != null) {
                writer.WriteAttributeString("deviceTypeInformation", null, deviceTypeInformation);
            }
            if (deviceTypeInformationPath != null) {
                writer.WriteAttributeString("deviceTypeInformationPath", null, deviceTypeInformationPath);
            }
            if (classificationIdSpecified) {
                writer.WriteAttributeString("classificationId", null, EnumerationHelper.ToString(this.classificationId));
            }
            if (dtmDevTypeIDSpecified) {
                writer.WriteAttributeString("dtmDevTypeID", null, dtmDevTypeID.ToString());
            }
            if (dtmDevTypeIDVersionSpecified) {
                writer.WriteAttributeString("dtmDevTypeIDVersion", null, dtmDevTypeIDVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (VersionInformation != null) {
                this.VersionInformation.WriteXml(writer);
            }
            if (SupportedLanguages != null) {
                this.SupportedLanguages.WriteXml(writer);
            }
            if (BusCategories != null) {
                this.BusCategories.WriteXml(writer);
            }
            SerializerHelper.WriteXml(DeviceIcon, writer, null, null);
            if (DtmDocuments != null) {
                this.DtmDocuments.WriteXml(writer);
            }
            SerializerHelper.WriteXml(DeviceBitmap, writer, null, null);
            if (ClassificationIds != null) {
                this.ClassificationIds.WriteXml(writer);
            }
            if (DataSetFormats != null) {
                this.DataSetFormats.WriteXml(writer);
            }
            if (DeviceTypeVariants != null) {
                this.DeviceTypeVariants.WriteXml(writer);
            }
            if (DeviceTypeVariant != null) {
                this.DeviceTypeVariant.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
