namespace BelneVel.Dtms.Common.Xml.FDTProfibusScanIdentSchema {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    using System.Xml;
    using BelneVel.Dtms.Common.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdAddress : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public byte profibusident_slaveAddress {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"IdAddress", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool _profibusident_slaveAddress_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:slaveAddress":
                        {
                            this.profibusident_slaveAddress = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _profibusident_slaveAddress_specified = true;
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!_profibusident_slaveAddress_specified, "slaveAddress");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"IdAddress", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"slaveAddress", @"x-schema:FDTProfibusIdentSchema.xml", this.profibusident_slaveAddress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdBusProtocol : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.busProtocol profibusident_busProtocol {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"IdBusProtocol", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool _profibusident_busProtocol_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:busProtocol":
                        {
                            this.profibusident_busProtocol = BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.EnumerationHelper.ParsebusProtocol(string.Intern(reader.Value));
                            _profibusident_busProtocol_specified = true;
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!_profibusident_busProtocol_specified, "busProtocol");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"IdBusProtocol", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"busProtocol", @"x-schema:FDTProfibusIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTProfibusIdentSchema.EnumerationHelper.ToString(this.profibusident_busProtocol));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdTypeID : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public byte[] profibusident_identNumber {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"IdTypeID", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:identNumber":
                        {
                            this.profibusident_identNumber = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_identNumber == null, "identNumber");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"IdTypeID", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"identNumber", @"x-schema:FDTProfibusIdentSchema.xml", SerializerHelper.ToHexBinary(this.profibusident_identNumber));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Manufacturer_id : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public ushort profibusident_manufacturer_id {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"Manufacturer_id", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool _profibusident_manufacturer_id_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:manufacturer_id":
                        {
                            this.profibusident_manufacturer_id = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _profibusident_manufacturer_id_specified = true;
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!_profibusident_manufacturer_id_specified, "manufacturer_id");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"Manufacturer_id", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"manufacturer_id", @"x-schema:FDTProfibusIdentSchema.xml", this.profibusident_manufacturer_id.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Order_id : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string profibusident_order_id {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"Order_id", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:order_id":
                        {
                            this.profibusident_order_id = string.Intern(reader.Value);
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_order_id == null, "order_id");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"Order_id", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"order_id", @"x-schema:FDTProfibusIdentSchema.xml", this.profibusident_order_id);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdSerialNumber : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string profibusident_serialNumber {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"IdSerialNumber", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:serialNumber":
                        {
                            this.profibusident_serialNumber = string.Intern(reader.Value);
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_serialNumber == null, "serialNumber");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"IdSerialNumber", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"serialNumber", @"x-schema:FDTProfibusIdentSchema.xml", this.profibusident_serialNumber);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdHardwareRevision : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string profibusident_hardwareRevision {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"IdHardwareRevision", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:hardwareRevision":
                        {
                            this.profibusident_hardwareRevision = string.Intern(reader.Value);
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_hardwareRevision == null, "hardwareRevision");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"IdHardwareRevision", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"hardwareRevision", @"x-schema:FDTProfibusIdentSchema.xml", this.profibusident_hardwareRevision);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdSoftwareRevision : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string profibusident_softwareRevision {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"IdSoftwareRevision", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:softwareRevision":
                        {
                            this.profibusident_softwareRevision = string.Intern(reader.Value);
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_softwareRevision == null, "softwareRevision");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"IdSoftwareRevision", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"softwareRevision", @"x-schema:FDTProfibusIdentSchema.xml", this.profibusident_softwareRevision);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class IdTag : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string profibusident_deviceTAG {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"IdTag", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:deviceTAG":
                        {
                            this.profibusident_deviceTAG = string.Intern(reader.Value);
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(this.profibusident_deviceTAG == null, "deviceTAG");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"IdTag", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"deviceTAG", @"x-schema:FDTProfibusIdentSchema.xml", this.profibusident_deviceTAG);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ProfileID : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public ushort profibusident_profileID {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"ProfileID", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool _profibusident_profileID_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:profileID":
                        {
                            this.profibusident_profileID = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _profibusident_profileID_specified = true;
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!_profibusident_profileID_specified, "profileID");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"ProfileID", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"profileID", @"x-schema:FDTProfibusIdentSchema.xml", this.profibusident_profileID.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ProfileSpecificType : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public ushort profibusident_profileSpecificType {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, XmlNodeType.Element, @"ProfileSpecificType", @"x-schema:FDTProfibusScanIdentSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool _profibusident_profileSpecificType_specified = false;
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns":
                        {
                            continue;
                        }
                    case @"profibusident:profileSpecificType":
                        {
                            this.profibusident_profileSpecificType = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                            _profibusident_profileSpecificType_specified = true;
                            continue;
                        }
                }
                if ((reader.Prefix == @"xmlns")) {
                }
                else {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute(!_profibusident_profileSpecificType_specified, "profileSpecificType");
            if (!empty) {
                while (reader.Read()) {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        {
                            return;
                        }
                        case XmlNodeType.Element:
                        {
                            switch (reader.LocalName)
                            {
                                default:
                                {
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                                }
                            }
                        }
                        case XmlNodeType.Comment:
                        {
                            continue;
                        }
                        case XmlNodeType.Whitespace:
                        {
                            continue;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                        }
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement(@"ProfileSpecificType", @"x-schema:FDTProfibusScanIdentSchema.xml");
            writer.WriteAttributeString(@"profileSpecificType", @"x-schema:FDTProfibusIdentSchema.xml", this.profibusident_profileSpecificType.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }
}
