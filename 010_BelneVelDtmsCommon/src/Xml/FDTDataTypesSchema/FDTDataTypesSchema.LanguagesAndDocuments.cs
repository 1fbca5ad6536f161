using System;
using System.Xml.Serialization;
using System.Globalization;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Xml;
using System.CodeDom.Compiler;
namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DeviceBitmap : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string nodeId { get; set; }
        
        public deviceGraphicState deviceGraphicState { get; set; }
        
        public string path { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceBitmap", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            bool _haveDeviceGraphicState = false;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    case "deviceGraphicState":
                        this.deviceGraphicState = EnumerationHelper.ParsedeviceGraphicState(string.Intern(reader.Value));
                        _haveDeviceGraphicState = true;
                        break;
                    case "path":
                        this.path = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!_haveDeviceGraphicState, "deviceGraphicState");
            SerializerHelper.ExpectAttribute(this.path==(null), "path");
            

            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DeviceBitmap", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId!=(null)) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            writer.WriteAttributeString("deviceGraphicState", null, EnumerationHelper.ToString(this.deviceGraphicState));
            writer.WriteAttributeString("path", null, this.path);
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SubstituteType : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string nodeId { get; set; }
        
        public substituteType substituteType { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SubstituteType", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            bool _haveSubstituteType = false;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    case "substituteType":
                        this.substituteType = EnumerationHelper.ParsesubstituteType(string.Intern(reader.Value));
                        _haveSubstituteType = true;
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!_haveSubstituteType, "substituteType");
            

            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SubstituteType", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId!=(null)) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            writer.WriteAttributeString("substituteType", null, EnumerationHelper.ToString(this.substituteType));
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class LanguageId : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string nodeId { get; set; }
        
        public uint languageId { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "LanguageId", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            bool _haveLanguageId = false;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    case "languageId":
                        this.languageId = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        _haveLanguageId = true;
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!_haveLanguageId, "languageId");
            

            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("LanguageId", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId!=(null)) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            writer.WriteAttributeString("languageId", null, XmlConvert.ToString(this.languageId));
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SupportedLanguages : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string nodeId { get; set; }
        
        public LanguageId[] LanguageId { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SupportedLanguages", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            List<LanguageId> __LanguageIdList =new List<LanguageId>();
            
            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                case "LanguageId":
                                    SerializerHelper.ReadNew(__LanguageIdList, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.LanguageId = __LanguageIdList.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("SupportedLanguages", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId!=(null)) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            SerializerHelper.WriteXml(this.LanguageId, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class PhysicalLayer : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public System.Guid physicalLayer { get; set; }
        
        public string physicalLayerName { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "PhysicalLayer", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            bool _havePhysicalLayer = false;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "physicalLayer":
                        this.physicalLayer = XmlConvert.ToGuid(string.Intern(reader.Value));
                        _havePhysicalLayer = true;
                        break;
                    case "physicalLayerName":
                        this.physicalLayerName = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!_havePhysicalLayer, "physicalLayer");
            

            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("PhysicalLayer", "x-schema:FDTDataTypesSchema.xml");
            writer.WriteAttributeString("physicalLayer", null, XmlConvert.ToString(this.physicalLayer));
            if (this.physicalLayerName!=(null)) {
                writer.WriteAttributeString("physicalLayerName", null, this.physicalLayerName);
            }
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class BusCategory : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string nodeId { get; set; }
        
        public System.Guid busCategory { get; set; }
        
        public string busCategoryName { get; set; }
        
        public CommunicationTypeEntry[] CommunicationTypeEntry { get; set; }
        
        public PhysicalLayer[] PhysicalLayer { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BusCategory", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            bool _haveBusCategory = false;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    case "busCategory":
                        this.busCategory = XmlConvert.ToGuid(string.Intern(reader.Value));
                        _haveBusCategory = true;
                        break;
                    case "busCategoryName":
                        this.busCategoryName = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!_haveBusCategory, "busCategory");
            
            List<CommunicationTypeEntry> __CommunicationTypeEntryList =new List<CommunicationTypeEntry>();
            List<PhysicalLayer> __PhysicalLayerList =new List<PhysicalLayer>();
            
            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                case "CommunicationTypeEntry":
                                    SerializerHelper.ReadNew(__CommunicationTypeEntryList, reader);
                                    break;
                                case "PhysicalLayer":
                                    SerializerHelper.ReadNew(__PhysicalLayerList, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.CommunicationTypeEntry = __CommunicationTypeEntryList.ToArray();
            this.PhysicalLayer = __PhysicalLayerList.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("BusCategory", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId!=(null)) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            writer.WriteAttributeString("busCategory", null, XmlConvert.ToString(this.busCategory));
            if (this.busCategoryName!=(null)) {
                writer.WriteAttributeString("busCategoryName", null, this.busCategoryName);
            }
            SerializerHelper.WriteXml(this.CommunicationTypeEntry, writer, null, null);
            SerializerHelper.WriteXml(this.PhysicalLayer, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class BusCategories : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string nodeId { get; set; }
        
        public BusCategory[] BusCategory { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "BusCategories", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            List<BusCategory> __BusCategoryList =new List<BusCategory>();
            
            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                case "BusCategory":
                                    SerializerHelper.ReadNew(__BusCategoryList, reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            this.BusCategory = __BusCategoryList.ToArray();
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("BusCategories", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId!=(null)) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            SerializerHelper.WriteXml(this.BusCategory, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DocumentFile : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string file { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DocumentFile", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "file":
                        this.file = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            SerializerHelper.ExpectAttribute(this.file==(null), "file");
            

            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DocumentFile", "x-schema:FDTDataTypesSchema.xml");
            writer.WriteAttributeString("file", null, this.file);
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DocumentUrl : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string url { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DocumentUrl", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "url":
                        this.url = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            SerializerHelper.ExpectAttribute(this.url==(null), "url");
            

            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DocumentUrl", "x-schema:FDTDataTypesSchema.xml");
            writer.WriteAttributeString("url", null, this.url);
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DocumentExe : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string file { get; set; }
        
        public string parameters { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DocumentExe", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "file":
                        this.file = string.Intern(reader.Value);
                        break;
                    case "parameters":
                        this.parameters = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            SerializerHelper.ExpectAttribute(this.file==(null), "file");
            

            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DocumentExe", "x-schema:FDTDataTypesSchema.xml");
            writer.WriteAttributeString("file", null, this.file);
            if (this.parameters!=(null)) {
                writer.WriteAttributeString("parameters", null, this.parameters);
            }
            writer.WriteEndElement();
        }
    }
    
    [SerializableAttribute()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DtmDocument : IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string nodeId { get; set; }
        
        public string label { get; set; }
        
        public string help { get; set; }
        
        public documentClassification documentClassification { get; set; }
        
        public uint documentLanguageId { get; set; }
        
        public bool documentLanguageIdSpecified { get; set; }
        
        public DocumentFile DocumentFile { get; set; }
        
        public DocumentUrl DocumentUrl { get; set; }
        
        public DocumentExe DocumentExe { get; set; }
        
        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmDocument", "x-schema:FDTDataTypesSchema.xml");
            bool _empty = reader.IsEmptyElement;
            bool _haveLabel = false;
            bool _haveDocumentClassification = false;
            
            for (int i = reader.AttributeCount - 1; i >= 0; i--) {
                reader.MoveToAttribute(i);
                switch(string.Intern(reader.Name)) {
                    case "xmlns":
                        break;
                    case "nodeId":
                        this.nodeId = string.Intern(reader.Value);
                        break;
                    case "label":
                        this.label = string.Intern(reader.Value);
                        _haveLabel = true;
                        break;
                    case "help":
                        this.help = string.Intern(reader.Value);
                        break;
                    case "documentClassification":
                        this.documentClassification = EnumerationHelper.ParsedocumentClassification(string.Intern(reader.Value));
                        _haveDocumentClassification = true;
                        break;
                    case "documentLanguageId":
                        this.documentLanguageId = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.documentLanguageIdSpecified = true;
                        break;
                    default:
                        if (reader.Prefix == "xmlns") break;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            
            SerializerHelper.ExpectAttribute(!_haveLabel, "label");
            SerializerHelper.ExpectAttribute(!_haveDocumentClassification, "documentClassification");

            if (!_empty) {
                while(reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            switch(reader.LocalName) {
                                case "DocumentFile":
                                    this.DocumentFile = new DocumentFile();
                                    this.DocumentFile.ReadXml(reader);
                                    break;
                                case "DocumentUrl":
                                    this.DocumentUrl = new DocumentUrl();
                                    this.DocumentUrl.ReadXml(reader);
                                    break;
                                case "DocumentExe":
                                    this.DocumentExe = new DocumentExe();
                                    this.DocumentExe.ReadXml(reader);
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmDocument", "x-schema:FDTDataTypesSchema.xml");
            if (this.nodeId!=(null)) {
                writer.WriteAttributeString("nodeId", null, this.nodeId);
            }
            writer.WriteAttributeString("label", null, this.label);
            if (this.help!=(null)) {
                writer.WriteAttributeString("help", null, this.help);
            }
            writer.WriteAttributeString("documentClassification", null, EnumerationHelper.ToString(this.documentClassification));
            if (this.documentLanguageIdSpecified) {
                writer.WriteAttributeString("documentLanguageId", null, XmlConvert.ToString(this.documentLanguageId));
            }
            if ((this.DocumentFile!=null)) {
                this.DocumentFile.WriteXml(writer);
            }
            if ((this.DocumentUrl!=null)) {
                this.DocumentUrl.WriteXml(writer);
            }
            if ((this.DocumentExe!=null)) {
                this.DocumentExe.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
