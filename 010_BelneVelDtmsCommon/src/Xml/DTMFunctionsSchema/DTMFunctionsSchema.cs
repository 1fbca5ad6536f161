namespace BelneVel.Dtms.Common.Xml.DTMFunctionsSchema {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Status : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public bool toggle {
            get;
            set;
        }

        public bool checked_1 {
            get;
            set;
        }

        public bool enabled {
            get;
            set;
        }
        
        public bool hidden {
            get;
            set;
        }
        
        public bool separator {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Status", "x-schema:DTMFunctionsSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool _toggle = false;
            bool _checked = false;
            bool _enabled = false;
            bool _hidden = false;
            bool _separator = false;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "toggle":
                        this.toggle = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        _toggle = true;
                        continue;
                    case "checked":
                        this.checked_1 = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        _checked = true;
                        continue;
                    case "enabled":
                        this.enabled = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        _enabled = true;
                        continue;
                    case "hidden":
                        this.hidden = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        _hidden = true;
                        continue;
                    case "separator":
                        this.separator = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        _separator = true;
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(!_toggle, "toggle");
            SerializerHelper.ExpectAttribute(!_checked, "checked");
            SerializerHelper.ExpectAttribute(!_enabled, "enabled");
            SerializerHelper.ExpectAttribute(!_hidden, "hidden");
            SerializerHelper.ExpectAttribute(!_separator, "separator");
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Status", "x-schema:DTMFunctionsSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("toggle", null, SerializerHelper.ToString(this.toggle));
            writer.WriteAttributeString("checked", null, SerializerHelper.ToString(this.checked_1));
            writer.WriteAttributeString("enabled", null, SerializerHelper.ToString(this.enabled));
            writer.WriteAttributeString("hidden", null, SerializerHelper.ToString(this.hidden));
            writer.WriteAttributeString("separator", null, SerializerHelper.ToString(this.separator));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Icon : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string path {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Icon", "x-schema:DTMFunctionsSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "path":
                        this.path = string.Intern(reader.Value);
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(this.path == null, "path");
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            SerializerHelper.UnexpectedElement(reader);
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Icon", "x-schema:DTMFunctionsSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("path", null, this.path);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Function : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public Icon Icon {
            get;
            set;
        }
        
        public Status Status {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.FDTApplicationIds appId_FDTApplicationIds {
            get;
            set;
        }
        
        public string label {
            get;
            set;
        }
        
        public string fdt_name {
            get;
            set;
        }
        
        public string help {
            get;
            set;
        }
        
        public bool hasGUI {
            get;
            set;
        }
        
        public bool hasGUISpecified {
            get;
            set;
        }
        
        public bool printable {
            get;
            set;
        }
        
        public bool printableSpecified {
            get;
            set;
        }
        
        public bool resizable {
            get;
            set;
        }
        
        public bool resizableSpecified {
            get;
            set;
        }
        
        public int functionId {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Function", "x-schema:DTMFunctionsSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool _functionId = false;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "label":
                        this.label = string.Intern(reader.Value);
                        continue;
                    case "fdt:name":
                        this.fdt_name = string.Intern(reader.Value);
                        continue;
                    case "help":
                        this.help = string.Intern(reader.Value);
                        continue;
                    case "hasGUI":
                        this.hasGUI = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.hasGUISpecified = true;
                        continue;
                    case "printable":
                        this.printable = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.printableSpecified = true;
                        continue;
                    case "resizable":
                        this.resizable = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.resizableSpecified = true;
                        continue;
                    case "functionId":
                        this.functionId = int.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        _functionId = true;
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(this.label == null, "label");
            SerializerHelper.ExpectAttribute(this.fdt_name == null, "name");
            SerializerHelper.ExpectAttribute(this.help == null, "help");
            SerializerHelper.ExpectAttribute(!_functionId, "functionId");
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "Icon":
                                    this.Icon = new Icon();
                                    this.Icon.ReadXml(reader);
                                    break;
                                case "Status":
                                    this.Status = new Status();
                                    this.Status.ReadXml(reader);
                                    break;
                                case "FDTApplicationIds":
                                    this.appId_FDTApplicationIds = new BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.FDTApplicationIds();
                                    this.appId_FDTApplicationIds.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Function", "x-schema:DTMFunctionsSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("label", null, this.label);
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", this.fdt_name);
            writer.WriteAttributeString("help", null, this.help);
            if (this.hasGUISpecified)
                writer.WriteAttributeString("hasGUI", null, SerializerHelper.ToString(this.hasGUI));
            if (this.printableSpecified)
                writer.WriteAttributeString("printable", null, SerializerHelper.ToString(this.printable));
            if (this.resizableSpecified)
                writer.WriteAttributeString("resizable", null, SerializerHelper.ToString(this.resizable));
            writer.WriteAttributeString("functionId", null, this.functionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.Icon != null)
                this.Icon.WriteXml(writer);
            if (this.Status != null)
                this.Status.WriteXml(writer);
            if (this.appId_FDTApplicationIds != null)
                this.appId_FDTApplicationIds.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Document : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public Icon Icon {
            get;
            set;
        }
        
        public MimeType MimeType {
            get;
            set;
        }
        
        public OpenWith[] OpenWith {
            get;
            set;
        }
        
        public string label {
            get;
            set;
        }
        
        public string help {
            get;
            set;
        }
        
        public string path {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Document", "x-schema:DTMFunctionsSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "label":
                        this.label = string.Intern(reader.Value);
                        continue;
                    case "help":
                        this.help = string.Intern(reader.Value);
                        continue;
                    case "path":
                        this.path = string.Intern(reader.Value);
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(this.label == null, "label");
            SerializerHelper.ExpectAttribute(this.help == null, "help");
            SerializerHelper.ExpectAttribute(this.path == null, "path");
            System.Collections.Generic.List<OpenWith> _OpenWith = new System.Collections.Generic.List<OpenWith>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "Icon":
                                    this.Icon = new Icon();
                                    this.Icon.ReadXml(reader);
                                    break;
                                case "MimeType":
                                    this.MimeType = new MimeType();
                                    this.MimeType.ReadXml(reader);
                                    break;
                                case "OpenWith":
                                    SerializerHelper.ReadNew(_OpenWith, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.MimeType == null, "MimeType");
            this.OpenWith = _OpenWith.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Document", "x-schema:DTMFunctionsSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("label", null, this.label);
            writer.WriteAttributeString("help", null, this.help);
            writer.WriteAttributeString("path", null, this.path);
            if (this.Icon != null)
                this.Icon.WriteXml(writer);
            if (this.MimeType != null)
                this.MimeType.WriteXml(writer);
            SerializerHelper.WriteXml(this.OpenWith, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class StandardFunction : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public StandardFunction() {
            this.printableStandardFunction = true;
            this.resizableStandardFunction = true;
        }
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public bool printableStandardFunction {
            get;
            set;
        }
        
        public bool printableStandardFunctionSpecified {
            get;
            set;
        }
        
        public bool resizableStandardFunction {
            get;
            set;
        }
        
        public bool resizableStandardFunctionSpecified {
            get;
            set;
        }
        
        public Icon Icon {
            get;
            set;
        }
        
        public Status Status {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.ApplicationId appId_ApplicationId {
            get;
            set;
        }
        
        public string fdt_name {
            get;
            set;
        }
        
        public string help {
            get;
            set;
        }
        
        public int functionId {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "StandardFunction", "x-schema:DTMFunctionsSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool _functionId = false;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:name":
                        this.fdt_name = string.Intern(reader.Value);
                        continue;
                    case "help":
                        this.help = string.Intern(reader.Value);
                        continue;
                    case "printableStandardFunction":
                        this.printableStandardFunction = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.printableStandardFunctionSpecified = true;
                        continue;
                    case "resizableStandardFunction":
                        this.resizableStandardFunction = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        this.resizableStandardFunctionSpecified = true;
                        continue;
                    case "functionId":
                        this.functionId = int.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        _functionId = true;
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(this.fdt_name == null, "name");
            SerializerHelper.ExpectAttribute(this.help == null, "help");
            SerializerHelper.ExpectAttribute(!_functionId, "functionId");
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "Icon":
                                    this.Icon = new Icon();
                                    this.Icon.ReadXml(reader);
                                    break;
                                case "Status":
                                    this.Status = new Status();
                                    this.Status.ReadXml(reader);
                                    break;
                                case "ApplicationId":
                                    this.appId_ApplicationId = new BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.ApplicationId();
                                    this.appId_ApplicationId.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.appId_ApplicationId == null, "ApplicationId");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("StandardFunction", "x-schema:DTMFunctionsSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", this.fdt_name);
            writer.WriteAttributeString("help", null, this.help);
            if (this.printableStandardFunctionSpecified)
                writer.WriteAttributeString("printableStandardFunction", null, SerializerHelper.ToString(this.printableStandardFunction));
            if (this.resizableStandardFunctionSpecified)
                writer.WriteAttributeString("resizableStandardFunction", null, SerializerHelper.ToString(this.resizableStandardFunction));
            writer.WriteAttributeString("functionId", null, this.functionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.Icon != null)
                this.Icon.WriteXml(writer);
            if (this.Status != null)
                this.Status.WriteXml(writer);
            if (this.appId_ApplicationId != null)
                this.appId_ApplicationId.WriteXml(writer);
            writer.WriteEndElement();
        }

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class StandardFunctions : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.ApplicationId appId_ApplicationId {
            get;
            set;
        }
        
        public Status Status {
            get;
            set;
        }
        
        public Function[] Function {
            get;
            set;
        }
        
        public Functions[] Functions {
            get;
            set;
        }
        
        public string fdt_name {
            get;
            set;
        }
        
        public string help {
            get;
            set;
        }
        
        public uint moduleId {
            get;
            set;
        }
        
        public bool moduleIdSpecified {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "StandardFunctions", "x-schema:DTMFunctionsSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:name":
                        this.fdt_name = string.Intern(reader.Value);
                        continue;
                    case "help":
                        this.help = string.Intern(reader.Value);
                        continue;
                    case "moduleId":
                        this.moduleId = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.moduleIdSpecified = true;
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(this.fdt_name == null, "name");
            SerializerHelper.ExpectAttribute(this.help == null, "help");
            System.Collections.Generic.List<Function> _Function = new System.Collections.Generic.List<Function>();
            System.Collections.Generic.List<Functions> _Functions = new System.Collections.Generic.List<Functions>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "ApplicationId":
                                    this.appId_ApplicationId = new BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.ApplicationId();
                                    this.appId_ApplicationId.ReadXml(reader);
                                    break;
                                case "Status":
                                    this.Status = new Status();
                                    this.Status.ReadXml(reader);
                                    break;
                                case "Function":
                                    SerializerHelper.ReadNew(_Function, reader);
                                    break;
                                case "Functions":
                                    SerializerHelper.ReadNew(_Functions, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.appId_ApplicationId == null, "ApplicationId");
            this.Function = _Function.ToArray();
            this.Functions = _Functions.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("StandardFunctions", "x-schema:DTMFunctionsSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", this.fdt_name);
            writer.WriteAttributeString("help", null, this.help);
            if (this.moduleIdSpecified)
                writer.WriteAttributeString("moduleId", null, this.moduleId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.appId_ApplicationId != null)
                this.appId_ApplicationId.WriteXml(writer);
            if (this.Status != null)
                this.Status.WriteXml(writer);
            SerializerHelper.WriteXml(this.Function, writer, null, null);
            SerializerHelper.WriteXml(this.Functions, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Functions : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public Status Status {
            get;
            set;
        }
        
        public Function[] Function {
            get;
            set;
        }
        
        public Document[] Document {
            get;
            set;
        }
        
        public StandardFunction[] StandardFunction {
            get;
            set;
        }
        
        public Functions[] Functions_1 {
            get;
            set;
        }
        
        public StandardFunctions[] StandardFunctions {
            get;
            set;
        }
        
        public string label {
            get;
            set;
        }
        
        public string fdt_name {
            get;
            set;
        }
        
        public string help {
            get;
            set;
        }
        
        public uint moduleId {
            get;
            set;
        }
        
        public bool moduleIdSpecified {
            get;
            set;
        }
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Functions", "x-schema:DTMFunctionsSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            for (int n = reader.AttributeCount - 1; n >= 0; n--) {
                reader.MoveToAttribute(n);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "label":
                        this.label = string.Intern(reader.Value);
                        continue;
                    case "fdt:name":
                        this.fdt_name = string.Intern(reader.Value);
                        continue;
                    case "help":
                        this.help = string.Intern(reader.Value);
                        continue;
                    case "moduleId":
                        this.moduleId = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.moduleIdSpecified = true;
                        continue;
                }
                if (reader.Prefix != "xmlns")
                    SerializerHelper.UnexpectedAttribute(reader);
            }
            SerializerHelper.ExpectAttribute(this.label == null, "label");
            SerializerHelper.ExpectAttribute(this.fdt_name == null, "name");
            SerializerHelper.ExpectAttribute(this.help == null, "help");
            System.Collections.Generic.List<Function> _Function = new System.Collections.Generic.List<Function>();
            System.Collections.Generic.List<Document> _Document = new System.Collections.Generic.List<Document>();
            System.Collections.Generic.List<StandardFunction> _StandardFunction = new System.Collections.Generic.List<StandardFunction>();
            System.Collections.Generic.List<Functions> _Functions = new System.Collections.Generic.List<Functions>();
            System.Collections.Generic.List<StandardFunctions> _StandardFunctions = new System.Collections.Generic.List<StandardFunctions>();
            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        break;
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.Element:
                            switch (reader.LocalName) {
                                case "Status":
                                    this.Status = new Status();
                                    this.Status.ReadXml(reader);
                                    break;
                                case "Function":
                                    SerializerHelper.ReadNew(_Function, reader);
                                    break;
                                case "Document":
                                    SerializerHelper.ReadNew(_Document, reader);
                                    break;
                                case "StandardFunction":
                                    SerializerHelper.ReadNew(_StandardFunction, reader);
                                    break;
                                case "Functions":
                                    SerializerHelper.ReadNew(_Functions, reader);
                                    break;
                                case "StandardFunctions":
                                    SerializerHelper.ReadNew(_StandardFunctions, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.Function = _Function.ToArray();
            this.Document = _Document.ToArray();
            this.StandardFunction = _StandardFunction.ToArray();
            this.Functions_1 = _Functions.ToArray();
            this.StandardFunctions = _StandardFunctions.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Functions", "x-schema:DTMFunctionsSchema.xml");
            if (this.fdt_nodeId != null)
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            writer.WriteAttributeString("label", null, this.label);
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", this.fdt_name);
            writer.WriteAttributeString("help", null, this.help);
            if (this.moduleIdSpecified)
                writer.WriteAttributeString("moduleId", null, this.moduleId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.Status != null)
                this.Status.WriteXml(writer);
            SerializerHelper.WriteXml(this.Function, writer, null, null);
            SerializerHelper.WriteXml(this.Document, writer, null, null);
            SerializerHelper.WriteXml(this.StandardFunction, writer, null, null);
            SerializerHelper.WriteXml(this.Functions_1, writer, null, null);
            SerializerHelper.WriteXml(this.StandardFunctions, writer, null, null);
            writer.WriteEndElement();
        }
    }
}
