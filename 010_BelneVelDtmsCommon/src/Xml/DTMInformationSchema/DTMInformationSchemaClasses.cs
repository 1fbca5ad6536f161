using System;

namespace BelneVel.Dtms.Common.Xml.DTMInformationSchema
{
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DtmDeviceTypes : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {get; set;}
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType[] fdt_DtmDeviceType {get; set;}

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmDeviceTypes", "x-schema:DTMInformationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int iAttr = reader.AttributeCount-1; iAttr>=0; iAttr--) {
                reader.MoveToAttribute(iAttr);
                switch (String.Intern(reader.Name))
                {
                   case "xmlns":
                      break;
                   case "fdt:nodeId":
                      this.fdt_nodeId = String.Intern(reader.Value);
                      break;
                   default:
                      if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                      break;
                }
            }
            var _fdt_DtmDeviceType_list = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType>();
            if (!isEmpty) {
               while (reader.Read()) {
                  if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                     break;
                  switch (reader.NodeType) {
                     case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                           
                           case "DtmDeviceType":
                              SerializerHelper.ReadNew(_fdt_DtmDeviceType_list, reader);
                              break; 
                           default:
                              SerializerHelper.UnexpectedElement(reader);
                              break;
                        }
                        break;
                     case System.Xml.XmlNodeType.Whitespace:
                     case System.Xml.XmlNodeType.Comment:
                        continue;
                     default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                  }
               } // while (reader.Read())
            }
            this.fdt_DtmDeviceType = _fdt_DtmDeviceType_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmDeviceTypes", "x-schema:DTMInformationSchema.xml");
            if (null != fdt_nodeId) {
               writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId.ToString());
            }
            SerializerHelper.WriteXml(fdt_DtmDeviceType, writer);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DtmSchemaPath : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {get; set;}
        
        public System.Guid fdt_busCategory {get; set;}
        
        public string fdt_path {get; set;}

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmSchemaPath", "x-schema:DTMInformationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool hasAttr_busCategory = false;
            for (int iAttr = reader.AttributeCount-1; iAttr>=0; iAttr--) {
                reader.MoveToAttribute(iAttr);
                switch (String.Intern(reader.Name))
                {
                   case "xmlns":
                      break;
                   case "fdt:nodeId":
                      this.fdt_nodeId = String.Intern(reader.Value);
                      break;
                   case "fdt:busCategory":
                      this.fdt_busCategory = new System.Guid(String.Intern(reader.Value));
                      hasAttr_busCategory = true;
                      break;
                   case "fdt:path":
                      this.fdt_path = String.Intern(reader.Value);
                      break;
                   default:
                      if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                      break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasAttr_busCategory, "busCategory");
            SerializerHelper.ExpectAttribute(fdt_path == null, "path");
            if (!isEmpty) {
               while (reader.Read()) {
                  if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                     break;
                  switch (reader.NodeType) {
                     case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                           default:
                              SerializerHelper.UnexpectedElement(reader);
                              break;
                        }
                        break;
                     case System.Xml.XmlNodeType.Whitespace:
                     case System.Xml.XmlNodeType.Comment:
                        continue;
                     default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                  }
               } // while (reader.Read())
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmSchemaPath", "x-schema:DTMInformationSchema.xml");
            if (null != fdt_nodeId) {
               writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId.ToString());
            }
            writer.WriteAttributeString("busCategory", "x-schema:FDTDataTypesSchema.xml", fdt_busCategory.ToString());
            writer.WriteAttributeString("path", "x-schema:FDTDataTypesSchema.xml", fdt_path);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DtmSchemaPaths : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {get; set;}
        
        public DtmSchemaPath[] DtmSchemaPath {get; set;}

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmSchemaPaths", "x-schema:DTMInformationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int iAttr = reader.AttributeCount-1; iAttr>=0; iAttr--) {
                reader.MoveToAttribute(iAttr);
                switch (String.Intern(reader.Name))
                {
                   case "xmlns":
                      break;
                   case "fdt:nodeId":
                      this.fdt_nodeId = String.Intern(reader.Value);
                      break;
                   default:
                      if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                      break;
                }
            }
            var _DtmSchemaPath_list = new System.Collections.Generic.List<DtmSchemaPath>();
            if (!isEmpty) {
               while (reader.Read()) {
                  if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                     break;
                  switch (reader.NodeType) {
                     case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                           
                           case "DtmSchemaPath":
                              SerializerHelper.ReadNew(_DtmSchemaPath_list, reader);
                              break; 
                           default:
                              SerializerHelper.UnexpectedElement(reader);
                              break;
                        }
                        break;
                     case System.Xml.XmlNodeType.Whitespace:
                     case System.Xml.XmlNodeType.Comment:
                        continue;
                     default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                  }
               } // while (reader.Read())
            }
            this.DtmSchemaPath = _DtmSchemaPath_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmSchemaPaths", "x-schema:DTMInformationSchema.xml");
            if (null != fdt_nodeId) {
               writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId.ToString());
            }
            SerializerHelper.WriteXml(DtmSchemaPath, writer);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DtmInfo : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {get; set;}
        
        public FDTVersion FDTVersion {get; set;}
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation {get; set;}
        
        public DtmSchemaPaths DtmSchemaPaths {get; set;}
        
        public DtmDeviceTypes[] DtmDeviceTypes {get; set;}

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmInfo", "x-schema:DTMInformationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int iAttr = reader.AttributeCount-1; iAttr>=0; iAttr--) {
                reader.MoveToAttribute(iAttr);
                switch (String.Intern(reader.Name))
                {
                   case "xmlns":
                      break;
                   case "fdt:nodeId":
                      this.fdt_nodeId = String.Intern(reader.Value);
                      break;
                   default:
                      if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                      break;
                }
            }
            var _DtmDeviceTypes_list = new System.Collections.Generic.List<DtmDeviceTypes>();
            if (!isEmpty) {
               while (reader.Read()) {
                  if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                     break;
                  switch (reader.NodeType) {
                     case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                           
                           case "FDTVersion":
                              this.FDTVersion = new FDTVersion();
                              this.FDTVersion.ReadXml(reader); 
                              break;
                           case "VersionInformation":
                              this.fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation();
                              this.fdt_VersionInformation.ReadXml(reader); 
                              break;
                           case "DtmSchemaPaths":
                              this.DtmSchemaPaths = new DtmSchemaPaths();
                              this.DtmSchemaPaths.ReadXml(reader); 
                              break;
                           case "DtmDeviceTypes":
                              SerializerHelper.ReadNew(_DtmDeviceTypes_list, reader);
                              break; 
                           default:
                              SerializerHelper.UnexpectedElement(reader);
                              break;
                        }
                        break;
                     case System.Xml.XmlNodeType.Whitespace:
                     case System.Xml.XmlNodeType.Comment:
                        continue;
                     default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                  }
               } // while (reader.Read())
            }
            SerializerHelper.ExpectElement(FDTVersion == null, "FDTVersion");
            SerializerHelper.ExpectElement(fdt_VersionInformation == null, "VersionInformation");
            this.DtmDeviceTypes = _DtmDeviceTypes_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmInfo", "x-schema:DTMInformationSchema.xml");
            if (null != fdt_nodeId) {
               writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId.ToString());
            }
            if (null != this.FDTVersion) {
               this.FDTVersion.WriteXml(writer);
            }
            if (null != this.fdt_VersionInformation) {
               fdt_VersionInformation.WriteXml(writer);
            }
            if (null != this.DtmSchemaPaths) {
               this.DtmSchemaPaths.WriteXml(writer);
            }
            SerializerHelper.WriteXml(DtmDeviceTypes, writer);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMInformationRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {get; set;}
        
        public DtmInfo DtmInfo {get; set;}
    
        static public DTMInformationRoot Parse(string value) {
            return SerializerHelper.Parse<DTMInformationRoot>(value);
        }
        
        static public DTMInformationRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMInformationRoot>(filename);
        }
        
        public void Save(string filename) {
            SerializerHelper.WriteToFile(this, filename);
        }
    
        public override string ToString() {
            return SerializerHelper.ToString(this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMInformationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int iAttr = reader.AttributeCount-1; iAttr>=0; iAttr--) {
                reader.MoveToAttribute(iAttr);
                switch (String.Intern(reader.Name))
                {
                   case "xmlns":
                      break;
                   case "fdt:nodeId":
                      this.fdt_nodeId = String.Intern(reader.Value);
                      break;
                   default:
                      if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
                      break;
                }
            }
            if (!isEmpty) {
               while (reader.Read()) {
                  if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                     break;
                  switch (reader.NodeType) {
                     case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                           
                           case "DtmInfo":
                              this.DtmInfo = new DtmInfo();
                              this.DtmInfo.ReadXml(reader); 
                              break;
                           default:
                              SerializerHelper.UnexpectedElement(reader);
                              break;
                        }
                        break;
                     case System.Xml.XmlNodeType.Whitespace:
                     case System.Xml.XmlNodeType.Comment:
                        continue;
                     default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        break;
                  }
               } // while (reader.Read())
            }
            SerializerHelper.ExpectElement(DtmInfo == null, "DtmInfo");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:DTMInformationSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (null != fdt_nodeId) {
               writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId.ToString());
            }
            if (null != this.DtmInfo) {
               this.DtmInfo.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    #pragma warning restore 1591
}
