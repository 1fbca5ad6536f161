using System;

namespace BelneVel.Dtms.Common.Xml.DTMFunctionsSchema
{
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class MimeType : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string mime_type {get; set;}

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "MimeType", "x-schema:DTMFunctionsSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int iAttr = reader.AttributeCount-1; iAttr>=0; iAttr--) {
                reader.MoveToAttribute(iAttr);
                switch (String.Intern(reader.Name))
                {
                   case "xmlns":
                      break;
                   case "mime-type":
                      this.mime_type = String.Intern(reader.Value);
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
            writer.WriteStartElement("MimeType", "x-schema:DTMFunctionsSchema.xml");
            if (null != mime_type) {
               writer.WriteAttributeString("mime-type", null ,mime_type);
            }
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class OpenWith : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string programName {get; set;}

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "OpenWith", "x-schema:DTMFunctionsSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int iAttr = reader.AttributeCount-1; iAttr>=0; iAttr--) {
                reader.MoveToAttribute(iAttr);
                switch (String.Intern(reader.Name))
                {
                   case "xmlns":
                      break;
                   case "programName":
                      this.programName = String.Intern(reader.Value);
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
            writer.WriteStartElement("OpenWith", "x-schema:DTMFunctionsSchema.xml");
            if (null != programName) {
               writer.WriteAttributeString("programName", null ,programName);
            }
            writer.WriteEndElement();
        }
    }
    #pragma warning restore 1591
}
