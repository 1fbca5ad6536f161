using System;

namespace BelneVel.Dtms.Common.Xml.DTMInfoListSchema
{
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DtmInfoList : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {get; set;}
        
        public BelneVel.Dtms.Common.Xml.DTMInformationSchema.DtmInfo[] dtmInfo_DtmInfo {get; set;}

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmInfoList", "x-schema:DTMInfoListSchema.xml");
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
            var _dtmInfo_DtmInfo_list = new System.Collections.Generic.List<BelneVel.Dtms.Common.Xml.DTMInformationSchema.DtmInfo>();
            if (!isEmpty) {
               while (reader.Read()) {
                  if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                     break;
                  switch (reader.NodeType) {
                     case System.Xml.XmlNodeType.Element:
                        switch (reader.LocalName) {
                           
                           case "DtmInfo":
                              SerializerHelper.ReadNew(_dtmInfo_DtmInfo_list, reader);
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
            this.dtmInfo_DtmInfo = _dtmInfo_DtmInfo_list.ToArray();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmInfoList", "x-schema:DTMInfoListSchema.xml");
            if (null != fdt_nodeId) {
               writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId.ToString());
            }
            SerializerHelper.WriteXml(dtmInfo_DtmInfo, writer);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DTMInfoListRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string fdt_nodeId {get; set;}
        
        public DtmInfoList DtmInfoList {get; set;}
    
        static public DTMInfoListRoot Parse(string value) {
            return SerializerHelper.Parse<DTMInfoListRoot>(value);
        }
        
        static public DTMInfoListRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<DTMInfoListRoot>(filename);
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
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:DTMInfoListSchema.xml");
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
                           
                           case "DtmInfoList":
                              this.DtmInfoList = new DtmInfoList();
                              this.DtmInfoList.ReadXml(reader); 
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
            SerializerHelper.ExpectElement(DtmInfoList == null, "DtmInfoList");
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", "x-schema:DTMInfoListSchema.xml");
            writer.WriteAttributeString("xmlns", "dtmInfo", null, "x-schema:DTMInformationSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (null != fdt_nodeId) {
               writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId.ToString());
            }
            if (null != DtmInfoList) {
               DtmInfoList.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
