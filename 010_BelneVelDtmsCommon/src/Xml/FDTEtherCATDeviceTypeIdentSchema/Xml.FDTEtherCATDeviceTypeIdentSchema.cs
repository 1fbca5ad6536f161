namespace BelneVel.Dtms.Common.Xml.FDTEtherCATDeviceTypeIdentSchema {

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class BusProtocol: System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        private BelneVel.Dtms.Common.Xml.FDTEtherCATIdentSchema.busProtocol ethercatident_busProtocolField;
        public BelneVel.Dtms.Common.Xml.FDTEtherCATIdentSchema.busProtocol ethercatident_busProtocol {
            get {
                return this.ethercatident_busProtocolField;
            }
            set {
                this.ethercatident_busProtocolField = value;
            }
        }

        #region Interface IXmlSerializable
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BusProtocol", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool valueSet_ethercatident_busProtocol = false;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "ethercatident:busProtocol":
                        ethercatident_busProtocol = BelneVel.Dtms.Common.Xml.FDTEtherCATIdentSchema.EnumerationHelper.ParsebusProtocol(System.String.Intern(reader.Value));
                        valueSet_ethercatident_busProtocol = true;
                        break;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                            break;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!(valueSet_ethercatident_busProtocol), "busProtocol");
            if ((isEmptyElement == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("BusProtocol", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("busProtocol", "x-schema:FDTEtherCATIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTEtherCATIdentSchema.EnumerationHelper.ToString(ethercatident_busProtocol));
            writer.WriteEndElement();
        }
        #endregion
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class VendorId: System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        private string ethercatident_vendorIDField;
        public string ethercatident_vendorID {
            get {
                return this.ethercatident_vendorIDField;
            }
            set {
                this.ethercatident_vendorIDField = value;
            }
        }

        #region Interface IXmlSerializable
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "VendorId", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "ethercatident:vendorID":
                        ethercatident_vendorID = System.String.Intern(reader.Value);
                        break;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                            break;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((ethercatident_vendorID == null), "vendorID");
            if ((isEmptyElement == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("VendorId", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("vendorID", "x-schema:FDTEtherCATIdentSchema.xml", ethercatident_vendorID);
            writer.WriteEndElement();
        }
        #endregion
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ProductCode: System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        private string ethercatident_productCodeField;
        public string ethercatident_productCode {
            get {
                return this.ethercatident_productCodeField;
            }
            set {
                this.ethercatident_productCodeField = value;
            }
        }

        #region Interface IXmlSerializable
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ProductCode", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "ethercatident:productCode":
                        ethercatident_productCode = System.String.Intern(reader.Value);
                        break;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                            break;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((ethercatident_productCode == null), "productCode");
            if ((isEmptyElement == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ProductCode", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("productCode", "x-schema:FDTEtherCATIdentSchema.xml", ethercatident_productCode);
            writer.WriteEndElement();
        }
        #endregion
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class RevisionNo: System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        private string ethercatident_revisionNoField;
        public string ethercatident_revisionNo {
            get {
                return this.ethercatident_revisionNoField;
            }
            set {
                this.ethercatident_revisionNoField = value;
            }
        }

        #region Interface IXmlSerializable
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RevisionNo", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "ethercatident:revisionNo":
                        ethercatident_revisionNo = System.String.Intern(reader.Value);
                        break;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                            break;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute((ethercatident_revisionNo == null), "revisionNo");
            if ((isEmptyElement == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("RevisionNo", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("revisionNo", "x-schema:FDTEtherCATIdentSchema.xml", ethercatident_revisionNo);
            writer.WriteEndElement();
        }
        #endregion
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DeviceIdentification: System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        private idDTMSupportLevel idDTMSupportLevelField;
        private bool idDTMSupportLevelFieldSpecified;
        private BusProtocol busProtocolField;
        private VendorId vendorIdField;
        private ProductCode productCodeField;
        private RevisionNo revisionNoField;
        public idDTMSupportLevel idDTMSupportLevel {
            get {
                return this.idDTMSupportLevelField;
            }
            set {
                this.idDTMSupportLevelField = value;
            }
        }
        public bool idDTMSupportLevelSpecified {
            get {
                return this.idDTMSupportLevelFieldSpecified;
            }
            set {
                this.idDTMSupportLevelFieldSpecified = value;
            }
        }
        public BusProtocol BusProtocol {
            get {
                return this.busProtocolField;
            }
            set {
                this.busProtocolField = value;
            }
        }
        public VendorId VendorId {
            get {
                return this.vendorIdField;
            }
            set {
                this.vendorIdField = value;
            }
        }
        public ProductCode ProductCode {
            get {
                return this.productCodeField;
            }
            set {
                this.productCodeField = value;
            }
        }
        public RevisionNo RevisionNo {
            get {
                return this.revisionNoField;
            }
            set {
                this.revisionNoField = value;
            }
        }

        #region Interface IXmlSerializable
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentification", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "idDTMSupportLevel":
                        idDTMSupportLevel = EnumerationHelper.ParseidDTMSupportLevel(System.String.Intern(reader.Value));
                        idDTMSupportLevelSpecified = true;
                        break;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                            break;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if ((isEmptyElement == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "BusProtocol":
                                    BusProtocol = new BusProtocol();
                                    this.BusProtocol.ReadXml(reader);
                                    break;
                                case "VendorId":
                                    VendorId = new VendorId();
                                    this.VendorId.ReadXml(reader);
                                    break;
                                case "ProductCode":
                                    ProductCode = new ProductCode();
                                    this.ProductCode.ReadXml(reader);
                                    break;
                                case "RevisionNo":
                                    RevisionNo = new RevisionNo();
                                    this.RevisionNo.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement((BusProtocol == null), "BusProtocol");
            SerializerHelper.ExpectElement((VendorId == null), "VendorId");
            SerializerHelper.ExpectElement((ProductCode == null), "ProductCode");
            SerializerHelper.ExpectElement((RevisionNo == null), "RevisionNo");
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DeviceIdentification", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            if (idDTMSupportLevelSpecified) {
                writer.WriteAttributeString("idDTMSupportLevel", null, EnumerationHelper.ToString(idDTMSupportLevel));
            }
            if ((this.BusProtocol != null)) {
                this.BusProtocol.WriteXml(writer);
            }
            if ((this.VendorId != null)) {
                this.VendorId.WriteXml(writer);
            }
            if ((this.ProductCode != null)) {
                this.ProductCode.WriteXml(writer);
            }
            if ((this.RevisionNo != null)) {
                this.RevisionNo.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
        #endregion
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DeviceIdentifications: System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        private System.Guid fdt_busCategoryField;
        public System.Guid fdt_busCategory {
            get {
                return this.fdt_busCategoryField;
            }
            set {
                this.fdt_busCategoryField = value;
            }
        }

        public DeviceIdentification[] DeviceIdentification {
            get;
            set;
        }

        #region Interface IXmlSerializable
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentifications", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool valueSet_fdt_busCategory = false;
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (System.String.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "fdt:busCategory":
                        fdt_busCategory = new System.Guid(System.String.Intern(reader.Value));
                        valueSet_fdt_busCategory = true;
                        break;
                    default:
                        if ((reader.Prefix == "xmlns")) {
                            break;
                        }
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!(valueSet_fdt_busCategory), "busCategory");
            System.Collections.Generic.List<DeviceIdentification> list_DeviceIdentification = new System.Collections.Generic.List<DeviceIdentification>();
            if ((isEmptyElement == false)) {
                while (reader.Read()) {
                    if ((reader.NodeType == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            if ((reader.LocalName == "DeviceIdentification")) {
                                SerializerHelper.ReadNew(list_DeviceIdentification, reader);
                            }
                            else {
                                SerializerHelper.UnexpectedElement(reader);
                            }
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        case System.Xml.XmlNodeType.Comment:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            DeviceIdentification = list_DeviceIdentification.ToArray();
        }
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DeviceIdentifications", "x-schema:FDTEtherCATDeviceTypeIdentSchema.xml");
            writer.WriteAttributeString("busCategory", "x-schema:FDTDataTypesSchema.xml", System.Xml.XmlConvert.ToString(fdt_busCategory));
            SerializerHelper.WriteXml(this.DeviceIdentification, writer, null, null);
            writer.WriteEndElement();
        }
        #endregion
    }
}
