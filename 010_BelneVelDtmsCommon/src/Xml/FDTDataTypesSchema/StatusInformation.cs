using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
  [Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class StatusInformation : IXmlSerializable, IXmlWritable, IXmlReadable
  {
    public StatusInformation()
    {
      readAccess = true;}
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("nodeId", DataType="ID")]
    public System.String nodeId { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("readAccess")]
    [System.ComponentModel.DefaultValue(true)]
    public System.Boolean readAccess { get; set; }
    [GeneratedCodeAttribute("System", "4.0.30319.33440")]
    [XmlIgnore]
    public System.Boolean readAccessSpecified { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("writeAccess")]
    public System.Boolean writeAccess { get; set; }
    [GeneratedCodeAttribute("System", "4.0.30319.33440")]
    [XmlIgnore]
    public System.Boolean writeAccessSpecified { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlElementAttribute("EnumeratorEntry")]
    public EnumeratorEntry[] EnumeratorEntry { get; set; }

    public XmlSchema GetSchema()
    {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "StatusInformation", "x-schema:FDTDataTypesSchema.xml");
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
          case "readAccess":
            this.readAccess = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
            this.readAccessSpecified = true;
            continue;
          case "writeAccess":
            this.writeAccess = System.Xml.XmlConvert.ToBoolean(System.String.Intern(reader.Value));
            this.writeAccessSpecified = true;
            continue;
          default:
            if(reader.Prefix == "xmlns")
              continue;
            SerializerHelper.UnexpectedAttribute(reader);
            continue;
        }
      }
      var EnumeratorEntry_0_l = new System.Collections.Generic.List<EnumeratorEntry>();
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
                case "EnumeratorEntry":
                  SerializerHelper.ReadNew(EnumeratorEntry_0_l, reader);
                  break;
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
    this.EnumeratorEntry = EnumeratorEntry_0_l.ToArray();
    
    }

    public void WriteXml(System.Xml.XmlWriter writer)
    {
      writer.WriteStartElement("StatusInformation" , "x-schema:FDTDataTypesSchema.xml");
      if(this.nodeId != null)
      writer.WriteAttributeString("nodeId" , null , this.nodeId);
      if(this.readAccessSpecified)
      writer.WriteAttributeString("readAccess" , null , SerializerHelper.ToString(this.readAccess));
      if(this.writeAccessSpecified)
      writer.WriteAttributeString("writeAccess" , null , SerializerHelper.ToString(this.writeAccess));
      SerializerHelper.WriteXml(this.EnumeratorEntry, writer);
      writer.WriteEndElement();
    }
  }
}
