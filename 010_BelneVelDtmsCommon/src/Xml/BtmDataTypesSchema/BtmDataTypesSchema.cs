namespace BelneVel.Dtms.Common.Xml.BtmDataTypesSchema {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BtmVariable : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string fdt_name {
            get;
            set;
        }
        
        public string label {
            get;
            set;
        }
        
        public uint index {
            get;
            set;
        }
        
        public uint slot {
            get;
            set;
        }
        
        public bool slotSpecified {
            get;
            set;
        }
        
        public string fdt_descriptor {
            get;
            set;
        }
        
        public usage usage {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.statusFlag fdt_statusFlag {
            get;
            set;
        }
        
        public bool fdt_statusFlagSpecified {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Value fdt_Value {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Unit fdt_Unit {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Ranges fdt_Ranges {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.StatusInformation fdt_StatusInformation {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BtmVariable", "x-schema:BtmDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool PFlag_index = false;
            bool PFlag_usage = false;
            // read attributes
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:name":
                        fdt_name = string.Intern(reader.Value);
                        continue;
                    case "label":
                        label = string.Intern(reader.Value);
                        continue;
                    case "index":
                        this.index = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        PFlag_index = true;
                        continue;
                    case "slot":
                        this.slot = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        this.slotSpecified = true;
                        continue;
                    case "fdt:descriptor":
                        fdt_descriptor = string.Intern(reader.Value);
                        continue;
                    case "usage":
                        this.usage = BelneVel.Dtms.Common.Xml.BtmDataTypesSchema.EnumerationHelper.Parseusage(string.Intern(reader.Value));
                        PFlag_usage = true;
                        continue;
                    case "fdt:statusFlag":
                        this.fdt_statusFlag = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsestatusFlag(string.Intern(reader.Value));
                        this.fdt_statusFlagSpecified = true;
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute((this.fdt_name == null), "name");
            SerializerHelper.ExpectAttribute((this.label == null), "label");
            SerializerHelper.ExpectAttribute((PFlag_index == false), "index");
            SerializerHelper.ExpectAttribute((PFlag_usage == false), "usage");
            if ((empty == false)) {
                while (reader.Read()) {
                    System.Xml.XmlNodeType nt = reader.NodeType;
                    if ((nt == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    if ((nt == System.Xml.XmlNodeType.Element)) {
                        switch (reader.LocalName) {
                            case "Value":
                                this.fdt_Value = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Value();
                                this.fdt_Value.ReadXml(reader);
                                break;
                            case "Unit":
                                this.fdt_Unit = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Unit();
                                this.fdt_Unit.ReadXml(reader);
                                break;
                            case "Ranges":
                                this.fdt_Ranges = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Ranges();
                                this.fdt_Ranges.ReadXml(reader);
                                break;
                            case "StatusInformation":
                                this.fdt_StatusInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.StatusInformation();
                                this.fdt_StatusInformation.ReadXml(reader);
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
            SerializerHelper.ExpectElement((this.fdt_Value == null), "Value");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("BtmVariable", "x-schema:BtmDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", this.fdt_name);
            writer.WriteAttributeString("label", this.label);
            writer.WriteAttributeString("index", this.index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (this.slotSpecified) {
                writer.WriteAttributeString("slot", this.slot.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if ((this.fdt_descriptor != null)) {
                writer.WriteAttributeString("descriptor", "x-schema:FDTDataTypesSchema.xml", this.fdt_descriptor);
            }
            writer.WriteAttributeString("usage", EnumerationHelper.ToString(this.usage));
            if (this.fdt_statusFlagSpecified) {
                writer.WriteAttributeString("statusFlag", "x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(this.fdt_statusFlag));
            }
            if ((this.fdt_Value != null)) {
                this.fdt_Value.WriteXml(writer);
            }
            if ((this.fdt_Unit != null)) {
                this.fdt_Unit.WriteXml(writer);
            }
            if ((this.fdt_Ranges != null)) {
                this.fdt_Ranges.WriteXml(writer);
            }
            if ((this.fdt_StatusInformation != null)) {
                this.fdt_StatusInformation.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BtmVariables : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string fdt_name {
            get;
            set;
        }
        
        public string label {
            get;
            set;
        }
        
        public uint index {
            get;
            set;
        }
        
        public BtmVariables[] BtmVariables_1 {
            get;
            set;
        }
        
        public BtmVariable[] BtmVariable {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BtmVariables", "x-schema:BtmDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool PFlag_index = false;
            // read attributes
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "fdt:name":
                        fdt_name = string.Intern(reader.Value);
                        continue;
                    case "label":
                        label = string.Intern(reader.Value);
                        continue;
                    case "index":
                        this.index = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
                        PFlag_index = true;
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute((this.fdt_name == null), "name");
            SerializerHelper.ExpectAttribute((this.label == null), "label");
            SerializerHelper.ExpectAttribute((PFlag_index == false), "index");
            System.Collections.Generic.List<BtmVariables> PList_BtmVariables_1 = new System.Collections.Generic.List<BtmVariables>();
            System.Collections.Generic.List<BtmVariable> PList_BtmVariable = new System.Collections.Generic.List<BtmVariable>();
            if ((empty == false)) {
                while (reader.Read()) {
                    System.Xml.XmlNodeType nt = reader.NodeType;
                    if ((nt == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    if ((nt == System.Xml.XmlNodeType.Element)) {
                        switch (reader.LocalName) {
                            case "BtmVariables":
                                SerializerHelper.ReadNew(PList_BtmVariables_1, reader);
                                break;
                            case "BtmVariable":
                                SerializerHelper.ReadNew(PList_BtmVariable, reader);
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
            this.BtmVariables_1 = PList_BtmVariables_1.ToArray();
            this.BtmVariable = PList_BtmVariable.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("BtmVariables", "x-schema:BtmDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("name", "x-schema:FDTDataTypesSchema.xml", this.fdt_name);
            writer.WriteAttributeString("label", this.label);
            writer.WriteAttributeString("index", this.index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            SerializerHelper.WriteXml(this.BtmVariables_1, writer);
            SerializerHelper.WriteXml(this.BtmVariable, writer);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BlockIcon : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public string fdt_path {
            get;
            set;
        }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BlockIcon", "x-schema:BtmDataTypesSchema.xml");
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
                    case "fdt:path":
                        fdt_path = string.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute((this.fdt_path == null), "path");
            if ((empty == false)) {
                while (reader.Read()) {
                    System.Xml.XmlNodeType nt = reader.NodeType;
                    if ((nt == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    if ((nt == System.Xml.XmlNodeType.Element)) {
                        switch (reader.LocalName) {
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
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("BlockIcon", "x-schema:BtmDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("path", "x-schema:FDTDataTypesSchema.xml", this.fdt_path);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class BlockTypeCategory : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {
            get;
            set;
        }
        
        public System.Guid blockCategory {
            get;
            set;
        }
        
        public string blockCategoryName {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return(null);
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BlockTypeCategory", "x-schema:BtmDataTypesSchema.xml");
            bool empty = reader.IsEmptyElement;
            bool PFlag_blockCategory = false;
            // read attributes
            for (int i = (reader.AttributeCount - 1); (0 <= i); i = (i - 1)) {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name)) {
                    case "xmlns":
                        continue;
                    case "fdt:nodeId":
                        fdt_nodeId = string.Intern(reader.Value);
                        continue;
                    case "blockCategory":
                        this.blockCategory = new System.Guid(string.Intern(reader.Value));
                        PFlag_blockCategory = true;
                        continue;
                    case "blockCategoryName":
                        blockCategoryName = string.Intern(reader.Value);
                        continue;
                }
                if ((reader.Prefix != "xmlns")) {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }
            SerializerHelper.ExpectAttribute((PFlag_blockCategory == false), "blockCategory");
            if ((empty == false)) {
                while (reader.Read()) {
                    System.Xml.XmlNodeType nt = reader.NodeType;
                    if ((nt == System.Xml.XmlNodeType.EndElement)) {
                        break;
                    }
                    if ((nt == System.Xml.XmlNodeType.Element)) {
                        switch (reader.LocalName) {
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
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("BlockTypeCategory", "x-schema:BtmDataTypesSchema.xml");
            if ((this.fdt_nodeId != null)) {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("blockCategory", this.blockCategory.ToString());
            if ((this.blockCategoryName != null)) {
                writer.WriteAttributeString("blockCategoryName", this.blockCategoryName);
            }
            writer.WriteEndElement();
        }
    }
}
