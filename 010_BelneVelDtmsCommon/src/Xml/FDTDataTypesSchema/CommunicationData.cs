using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
  [Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class CommunicationData : IXmlSerializable, IXmlWritable, IXmlReadable
  {
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("nodeId", DataType="ID")]
    public System.String nodeId { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("byteArray", DataType="hexBinary")]
    public System.Byte[] byteArray { get; set; }

    public XmlSchema GetSchema()
    {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "CommunicationData", "x-schema:FDTDataTypesSchema.xml");
      var isEmpty_ = reader.IsEmptyElement;
      for(var i_ = reader.AttributeCount - 1; i_ >= 0; --i_)
      {
        reader.MoveToAttribute(i_);
        switch(System.String.Intern(reader.Name))
        {
          case "xmlns":
            continue;
          case "nodeId":
            this.nodeId = System.String.Intern(reader.Value);
            continue;
          case "byteArray":
            this.byteArray = SerializerHelper.ParseHexBinary(System.String.Intern(reader.Value));
            continue;
          default:
            if(reader.Prefix == "xmlns")
              continue;
            SerializerHelper.UnexpectedAttribute(reader);
            continue;
        }
      }
      SerializerHelper.ExpectAttribute(this.byteArray == null, "byteArray");
      if(!isEmpty_)
      {
        while(reader.Read())
        {
          var nodeType = reader.NodeType;
          if(nodeType == System.Xml.XmlNodeType.EndElement)
            break;
          switch(nodeType)
          {
            case System.Xml.XmlNodeType.Element:
              switch(reader.LocalName)
              {
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;
            case System.Xml.XmlNodeType.Comment:
              break;
            case System.Xml.XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
      }
    
    }

    public void WriteXml(System.Xml.XmlWriter writer)
    {
      writer.WriteStartElement("CommunicationData" , "x-schema:FDTDataTypesSchema.xml");
      if(this.nodeId != null)
      writer.WriteAttributeString("nodeId" , null , this.nodeId);
      writer.WriteAttributeString("byteArray" , null , SerializerHelper.ToHexBinary(this.byteArray));
      writer.WriteEndElement();
    }
  }
}
