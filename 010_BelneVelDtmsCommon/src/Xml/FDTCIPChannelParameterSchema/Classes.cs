namespace BelneVel.Dtms.Common.Xml.FDTCIPChannelParameterSchema {

    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class AssemblyMemberReference : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
    
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string fdt_idref {
            get;
            set;
        }
        
        public uint cip_bitOffset {
            get;
            set;
        }

        public bool cip_bitOffsetSpecified {
            get;
            set;
        }
  

        public System.Xml.Schema.XmlSchema GetSchema() {
    		return null;
    	}

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AssemblyMemberReference", "x-schema:FDTCIPChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount-1; attributeIndex >= 0; attributeIndex--) {
                reader.MoveToAttribute(attributeIndex); 
                switch(string.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "fdt:idref": {
                        this.fdt_idref = string.Intern(reader.Value);
                        break;
                    }
                    case "cip:bitOffset": {
                        this.cip_bitOffset = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.cip_bitOffsetSpecified= true;
                        break;
                    }
                    default: {
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(this.fdt_idref == null, "idref");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AssemblyMemberReference", "x-schema:FDTCIPChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("idref", "x-schema:FDTDataTypesSchema.xml", this.fdt_idref);
            if (this.cip_bitOffsetSpecified) {
                writer.WriteAttributeString("bitOffset", "x-schema:DTMCIPDataTypeSchema.xml", this.cip_bitOffset.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class ChannelReference : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
    
        public string fdt_nodeId {
            get;
            set;
        }
        
        public uint cip_bitOffset {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.ChannelReference fdt_ChannelReference {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress cip_CIPObjectAddress {
            get;
            set;
        }
  

        public System.Xml.Schema.XmlSchema GetSchema() {
    		return null;
    	}

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ChannelReference", "x-schema:FDTCIPChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasBitOffset=false;
            for (int attributeIndex = reader.AttributeCount-1; attributeIndex >= 0; attributeIndex--) {
                reader.MoveToAttribute(attributeIndex); 
                switch(string.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "cip:bitOffset": {
                        this.cip_bitOffset = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hasBitOffset= true;
                        break;
                    }
                    default: {
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(!hasBitOffset, "bitOffset");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            SerializerHelper.ExpectElement(this.cip_CIPObjectAddress == null, "CIPObjectAddress");
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "ChannelReference": {
                                    this.fdt_ChannelReference = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.ChannelReference();
                                    this.fdt_ChannelReference.ReadXml(reader);
                                    break;
                                }
                                case "CIPObjectAddress": {
                                    this.cip_CIPObjectAddress = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress();
                                    this.cip_CIPObjectAddress.ReadXml(reader);
                                    break;
                                }
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement(this.cip_CIPObjectAddress == null, "CIPObjectAddress");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ChannelReference", "x-schema:FDTCIPChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("bitOffset", "x-schema:DTMCIPDataTypeSchema.xml", this.cip_bitOffset.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.fdt_ChannelReference != null) {
                this.fdt_ChannelReference.WriteXml(writer);
            }
            if (this.cip_CIPObjectAddress != null) {
                this.cip_CIPObjectAddress.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class AssemblyMember : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
    
        public string fdt_nodeId {
            get;
            set;
        }
        
        public uint memberPosition {
            get;
            set;
        }
        
        public uint memberSize {
            get;
            set;
        }

        public AssemblyMemberReference AssemblyMemberReference {
            get;
            set;
        }
        
        public ChannelReference ChannelReference {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress cip_CIPObjectAddress {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.Constant cip_Constant {
            get;
            set;
        }
  

        public System.Xml.Schema.XmlSchema GetSchema() {
    		return null;
    	}

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AssemblyMember", "x-schema:FDTCIPChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasMemberPosition=false;
            bool hasMemberSize=false;
            for (int attributeIndex = reader.AttributeCount-1; attributeIndex >= 0; attributeIndex--) {
                reader.MoveToAttribute(attributeIndex); 
                switch(string.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "memberPosition": {
                        this.memberPosition = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hasMemberPosition= true;
                        break;
                    }
                    case "memberSize": {
                        this.memberSize = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hasMemberSize= true;
                        break;
                    }
                    default: {
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(!hasMemberPosition, "memberPosition");
            SerializerHelper.ExpectAttribute(!hasMemberSize, "memberSize");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            SerializerHelper.ExpectElement(this.cip_CIPObjectAddress == null, "CIPObjectAddress");
                            SerializerHelper.ExpectElement(this.cip_Constant == null, "Constant");
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "AssemblyMemberReference": {
                                    this.AssemblyMemberReference = new AssemblyMemberReference();
                                    this.AssemblyMemberReference.ReadXml(reader);
                                    break;
                                }
                                case "ChannelReference": {
                                    this.ChannelReference = new ChannelReference();
                                    this.ChannelReference.ReadXml(reader);
                                    break;
                                }
                                case "CIPObjectAddress": {
                                    this.cip_CIPObjectAddress = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress();
                                    this.cip_CIPObjectAddress.ReadXml(reader);
                                    break;
                                }
                                case "Constant": {
                                    this.cip_Constant = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.Constant();
                                    this.cip_Constant.ReadXml(reader);
                                    break;
                                }
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement(this.cip_CIPObjectAddress == null, "CIPObjectAddress");
            SerializerHelper.ExpectElement(this.cip_Constant == null, "Constant");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AssemblyMember", "x-schema:FDTCIPChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("memberPosition", this.memberPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("memberSize", this.memberSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.AssemblyMemberReference != null) {
                this.AssemblyMemberReference.WriteXml(writer);
            }
            if (this.ChannelReference != null) {
                this.ChannelReference.WriteXml(writer);
            }
            if (this.cip_CIPObjectAddress != null) {
                this.cip_CIPObjectAddress.WriteXml(writer);
            }
            if (this.cip_Constant != null) {
                this.cip_Constant.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class AssemblyMembers : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
    
        public string fdt_nodeId {
            get;
            set;
        }
        
        public AssemblyMember[] AssemblyMember {
            get;
            set;
        }
  

        public System.Xml.Schema.XmlSchema GetSchema() {
    		return null;
    	}

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "AssemblyMembers", "x-schema:FDTCIPChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount-1; attributeIndex >= 0; attributeIndex--) {
                reader.MoveToAttribute(attributeIndex); 
                switch(string.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    default: {
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            System.Collections.Generic.List<AssemblyMember> cip_AssemblyMember_list = new System.Collections.Generic.List<AssemblyMember>();
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            this.AssemblyMember = cip_AssemblyMember_list.ToArray();
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "AssemblyMember": {
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTCIPChannelParameterSchema.AssemblyMember>(cip_AssemblyMember_list, reader);
                                    break;
                                }
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            this.AssemblyMember = cip_AssemblyMember_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("AssemblyMembers", "x-schema:FDTCIPChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            SerializerHelper.WriteXml(this.AssemblyMember, writer);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class ServiceSet : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
    
        public string fdt_nodeId {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.Service[] cip_Service {
            get;
            set;
        }
  

        public System.Xml.Schema.XmlSchema GetSchema() {
    		return null;
    	}

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ServiceSet", "x-schema:FDTCIPChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount-1; attributeIndex >= 0; attributeIndex--) {
                reader.MoveToAttribute(attributeIndex); 
                switch(string.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    default: {
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.Service> cip_Service_list = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.Service>();
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            this.cip_Service = cip_Service_list.ToArray();
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "Service": {
                                    SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.Service>(cip_Service_list, reader);
                                    break;
                                }
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            this.cip_Service = cip_Service_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ServiceSet", "x-schema:FDTCIPChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            SerializerHelper.WriteXml(this.cip_Service, writer);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class FDTChannel : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
    
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string fdt_tag {
            get;
            set;
        }
        
        public string fdt_id {
            get;
            set;
        }
        
        public bool protectedByChannelAssignment {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType fdt_dataType {
            get;
            set;
        }
        
        public byte assemblySize {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType fdt_signalType {
            get;
            set;
        }
        
        public string frameApplicationTag {
            get;
            set;
        }
        
        public string helpMessage {
            get;
            set;
        }

        public ServiceSet ServiceSet {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress cip_CIPObjectAddress {
            get;
            set;
        }
        
        public AssemblyMembers AssemblyMembers {
            get;
            set;
        }
  

        public System.Xml.Schema.XmlSchema GetSchema() {
    		return null;
    	}

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTChannel", "x-schema:FDTCIPChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasProtectedByChannelAssignment=false;
            bool hasDataType=false;
            bool hasAssemblySize=false;
            bool hasSignalType=false;
            for (int attributeIndex = reader.AttributeCount-1; attributeIndex >= 0; attributeIndex--) {
                reader.MoveToAttribute(attributeIndex); 
                switch(string.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "fdt:tag": {
                        this.fdt_tag = string.Intern(reader.Value);
                        break;
                    }
                    case "fdt:id": {
                        this.fdt_id = string.Intern(reader.Value);
                        break;
                    }
                    case "protectedByChannelAssignment": {
                        this.protectedByChannelAssignment = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value));
                        hasProtectedByChannelAssignment= true;
                        break;
                    }
                    case "fdt:dataType": {
                        this.fdt_dataType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedataType(string.Intern(reader.Value));
                        hasDataType= true;
                        break;
                    }
                    case "assemblySize": {
                        this.assemblySize = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        hasAssemblySize= true;
                        break;
                    }
                    case "fdt:signalType": {
                        this.fdt_signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsesignalType(string.Intern(reader.Value));
                        hasSignalType= true;
                        break;
                    }
                    case "frameApplicationTag": {
                        this.frameApplicationTag = string.Intern(reader.Value);
                        break;
                    }
                    case "helpMessage": {
                        this.helpMessage = string.Intern(reader.Value);
                        break;
                    }
                    default: {
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            SerializerHelper.ExpectAttribute(this.fdt_tag == null, "tag");
            SerializerHelper.ExpectAttribute(this.fdt_id == null, "id");
            SerializerHelper.ExpectAttribute(!hasProtectedByChannelAssignment, "protectedByChannelAssignment");
            SerializerHelper.ExpectAttribute(!hasDataType, "dataType");
            SerializerHelper.ExpectAttribute(!hasAssemblySize, "assemblySize");
            SerializerHelper.ExpectAttribute(!hasSignalType, "signalType");
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            SerializerHelper.ExpectElement(this.ServiceSet == null, "ServiceSet");
                            SerializerHelper.ExpectElement(this.cip_CIPObjectAddress == null, "CIPObjectAddress");
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "ServiceSet": {
                                    this.ServiceSet = new ServiceSet();
                                    this.ServiceSet.ReadXml(reader);
                                    break;
                                }
                                case "CIPObjectAddress": {
                                    this.cip_CIPObjectAddress = new BelneVel.Dtms.Common.Xml.DTMCIPDataTypeSchema.CIPObjectAddress();
                                    this.cip_CIPObjectAddress.ReadXml(reader);
                                    break;
                                }
                                case "AssemblyMembers": {
                                    this.AssemblyMembers = new AssemblyMembers();
                                    this.AssemblyMembers.ReadXml(reader);
                                    break;
                                }
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement(this.ServiceSet == null, "ServiceSet");
            SerializerHelper.ExpectElement(this.cip_CIPObjectAddress == null, "CIPObjectAddress");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTChannel", "x-schema:FDTCIPChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("tag", "x-schema:FDTDataTypesSchema.xml", this.fdt_tag);
            writer.WriteAttributeString("id", "x-schema:FDTDataTypesSchema.xml", this.fdt_id);
            writer.WriteAttributeString("protectedByChannelAssignment", BelneVel.Dtms.Common.SerializerHelper.ToString(this.protectedByChannelAssignment));
            writer.WriteAttributeString("dataType", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_dataType));
            writer.WriteAttributeString("assemblySize", this.assemblySize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("signalType", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_signalType));
            if (this.frameApplicationTag != null) {
                writer.WriteAttributeString("frameApplicationTag", this.frameApplicationTag);
            }
            if (this.helpMessage != null) {
                writer.WriteAttributeString("helpMessage", this.helpMessage);
            }
            if (this.ServiceSet != null) {
                this.ServiceSet.WriteXml(writer);
            }
            if (this.cip_CIPObjectAddress != null) {
                this.cip_CIPObjectAddress.WriteXml(writer);
            }
            if (this.AssemblyMembers != null) {
                this.AssemblyMembers.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.Serializable()]
    public class FDTChannelType : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
    
        public string fdt_nodeId {
            get;
            set;
        }
        
        public System.Guid gatewayBusCategory {
            get;
            set;
        }

        public bool gatewayBusCategorySpecified {
            get;
            set;
        }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation {
            get;
            set;
        }
  

        public System.Xml.Schema.XmlSchema GetSchema() {
    		return null;
    	}

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTChannelType", "x-schema:FDTCIPChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount-1; attributeIndex >= 0; attributeIndex--) {
                reader.MoveToAttribute(attributeIndex); 
                switch(string.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    case "gatewayBusCategory": {
                        this.gatewayBusCategory = new System.Guid(string.Intern(reader.Value));
                        this.gatewayBusCategorySpecified= true;
                        break;
                    }
                    default: {
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            SerializerHelper.ExpectElement(this.fdt_VersionInformation == null, "VersionInformation");
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "VersionInformation": {
                                    this.fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation();
                                    this.fdt_VersionInformation.ReadXml(reader);
                                    break;
                                }
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement(this.fdt_VersionInformation == null, "VersionInformation");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTChannelType", "x-schema:FDTCIPChannelParameterSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.gatewayBusCategorySpecified) {
                writer.WriteAttributeString("gatewayBusCategory", this.gatewayBusCategory.ToString());
            }
            if (this.fdt_VersionInformation != null) {
                this.fdt_VersionInformation.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTCIPChannelParameterRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
    
        public string fdt_nodeId {
            get;
            set;
        }
        
        public FDTChannelType FDTChannelType {
            get;
            set;
        }
        
        public FDTChannel FDTChannel {
            get;
            set;
        }
  

        /// <summary>
        /// Deserializes an XML string into an FDTCIPChannelParameterRoot object
        /// </summary>
        /// <param name="value">XML string to deserialize</param>
        /// <returns>the deserialized FDTCIPChannelParameterRoot object</returns>
        public static FDTCIPChannelParameterRoot Parse(string value) {
            return SerializerHelper.Parse<FDTCIPChannelParameterRoot>(value);
        }

        /// <summary>
        /// Deserializes an FDTCIPChannelParameterRoot object from a file
        /// </summary>
        /// <param name="filename">full path of the input xml file</param>
        /// <returns>the deserialized FDTCIPChannelParameterRoot object</returns>
        public static FDTCIPChannelParameterRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTCIPChannelParameterRoot>(filename);
        }
        /// <summary>
        /// Serializes current FDTCIPChannelParameterRoot object into file
        /// </summary>
        /// <param name="filename">full path of the output xml file</param>
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }

        /// <summary>
        /// Serializes current FDTCIPChannelParameterRoot object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public override string ToString() {
            return SerializerHelper.ToString(this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
    		return null;
    	}

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTCIPChannelParameterSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int attributeIndex = reader.AttributeCount-1; attributeIndex >= 0; attributeIndex--) {
                reader.MoveToAttribute(attributeIndex); 
                switch(string.Intern(reader.Name)) {
                    case "xmlns": {
                        break;
                    }
                    case "fdt:nodeId": {
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    }
                    default: {
                        if (reader.Prefix != "xmlns") {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                    }
                }
            }
            if (!isEmpty) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case System.Xml.XmlNodeType.EndElement: {
                            SerializerHelper.ExpectElement(this.FDTChannelType == null, "FDTChannelType");
                            SerializerHelper.ExpectElement(this.FDTChannel == null, "FDTChannel");
                            return;
                        }
                        case System.Xml.XmlNodeType.Element: {
                            switch (reader.LocalName) {
                                case "FDTChannelType": {
                                    this.FDTChannelType = new FDTChannelType();
                                    this.FDTChannelType.ReadXml(reader);
                                    break;
                                }
                                case "FDTChannel": {
                                    this.FDTChannel = new FDTChannel();
                                    this.FDTChannel.ReadXml(reader);
                                    break;
                                }
                                default: {
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                                }
                            }
                            break;
                        }
                        case System.Xml.XmlNodeType.Comment: {
                            break;
                        }
                        case System.Xml.XmlNodeType.Whitespace: {
                            break;
                        }
                        default: {
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                        }
                    }
                }
            }
            SerializerHelper.ExpectElement(this.FDTChannelType == null, "FDTChannelType");
            SerializerHelper.ExpectElement(this.FDTChannel == null, "FDTChannel");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:FDTCIPChannelParameterSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdtsystag", null, "DTMSystemTagListSchema.xml");
            writer.WriteAttributeString("xmlns", "cip", null, "x-schema:DTMCIPDataTypeSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.FDTChannelType != null) {
                this.FDTChannelType.WriteXml(writer);
            }
            if (this.FDTChannel != null) {
                this.FDTChannel.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
