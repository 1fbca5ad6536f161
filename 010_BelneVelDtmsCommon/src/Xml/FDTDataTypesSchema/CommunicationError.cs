using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
  /// <summary>
  /// Describes communication errors.
  /// </summary>
  [Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class CommunicationError : IXmlSerializable, IXmlWritable, IXmlReadable
  {
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("nodeId", DataType="ID")]
    public System.String nodeId { get; set; }
    /// <summary>
    /// Error type.
    /// </summary>
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("communicationError")]
    public communicationError communicationError { get; set; }
    /// <summary>
    /// Tag/application that caused the error.
    /// </summary>
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("tag")]
    public System.String tag { get; set; }
    /// <summary>
    /// Error code value for logging.
    /// </summary>
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("errorCode", DataType="hexBinary")]
    public System.Byte[] errorCode { get; set; }
    /// <summary>
    /// Error description or message.
    /// </summary>
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("descriptor")]
    public System.String descriptor { get; set; }

    public XmlSchema GetSchema()
    {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "CommunicationError", "x-schema:FDTDataTypesSchema.xml");
      var isEmpty_ = reader.IsEmptyElement;
      var communicationErrorSpecified = false;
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
          case "communicationError":
            this.communicationError = EnumerationHelper.ParsecommunicationError(System.String.Intern(reader.Value));
            communicationErrorSpecified = true;
            continue;
          case "tag":
            this.tag = System.String.Intern(reader.Value);
            continue;
          case "errorCode":
            this.errorCode = SerializerHelper.ParseHexBinary(System.String.Intern(reader.Value));
            continue;
          case "descriptor":
            this.descriptor = System.String.Intern(reader.Value);
            continue;
          default:
            if(reader.Prefix == "xmlns")
              continue;
            SerializerHelper.UnexpectedAttribute(reader);
            continue;
        }
      }
      SerializerHelper.ExpectAttribute(!communicationErrorSpecified, "communicationError");
      SerializerHelper.ExpectAttribute(this.tag == null, "tag");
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
      writer.WriteStartElement("CommunicationError" , "x-schema:FDTDataTypesSchema.xml");
      if(this.nodeId != null)
      writer.WriteAttributeString("nodeId" , null , this.nodeId);
      writer.WriteAttributeString("communicationError" , null , EnumerationHelper.ToString(this.communicationError));
      writer.WriteAttributeString("tag" , null , this.tag);
      if(this.errorCode != null)
      writer.WriteAttributeString("errorCode" , null , SerializerHelper.ToHexBinary(this.errorCode));
      if(this.descriptor != null)
      writer.WriteAttributeString("descriptor" , null , this.descriptor);
      writer.WriteEndElement();
    }
  }
}
