using System;

namespace BelneVel.Dtms.Common.Xml.DTMIdentSchema
{
    #pragma warning disable 1591

    internal static class EnumerationHelper {
        
        internal static idDTMSupportLevel ParseidDTMSupportLevel(string value) {
            switch (value) {
            case "genericSupport": return idDTMSupportLevel.genericSupport;
            case "profileSupport": return idDTMSupportLevel.profileSupport;
            case "blockspecificProfileSupport": return idDTMSupportLevel.blockspecificProfileSupport;
            case "specificSupport": return idDTMSupportLevel.specificSupport;
            case "identSupport": return idDTMSupportLevel.identSupport;
            default: throw new global::System.InvalidOperationException(value + " is invalid for idDTMSupportLevel");
            }
        }
        
        internal static string ToString(this idDTMSupportLevel value) {
            switch (value) {
            case idDTMSupportLevel.genericSupport: return "genericSupport";
            case idDTMSupportLevel.profileSupport: return "profileSupport";
            case idDTMSupportLevel.blockspecificProfileSupport: return "blockspecificProfileSupport";
            case idDTMSupportLevel.specificSupport: return "specificSupport";
            case idDTMSupportLevel.identSupport: return "identSupport";
            default: throw new global::System.InvalidOperationException(value.ToString() + " is invalid fo idDTMSupportLevel");
            }
        }    
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class RegExpr : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        
        public string match {get; set;}
        
        public string nomatch {get; set;}

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RegExpr", "x-schema:DTMIdentSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int iAttr = reader.AttributeCount-1; iAttr>=0; iAttr--) {
                reader.MoveToAttribute(iAttr);
                switch (String.Intern(reader.Name))
                {
                   case "xmlns":
                      break;
                   case "match":
                      this.match = String.Intern(reader.Value);
                      break;
                   case "nomatch":
                      this.nomatch = String.Intern(reader.Value);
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
            writer.WriteStartElement("RegExpr", "x-schema:DTMIdentSchema.xml");
            if (null != match) {
               writer.WriteAttributeString("match", null ,match.ToString());
            }
            if (null != nomatch) {
               writer.WriteAttributeString("nomatch", null ,nomatch.ToString());
            }
            writer.WriteEndElement();
        }
    }
    #pragma warning restore 1591
}
