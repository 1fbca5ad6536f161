using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
  /// <summary>
  /// Variable with structure. Contains variables and nested structures.
  /// </summary>
  [Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class DtmVariables : IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<DtmVariables>
  {
    
    /// <summary>
    /// Equality comparison.
    /// </summary>
    public bool Equals(DtmVariables other)
    {
      if(other == null)
        return false;

      if(ReferenceEquals(this, other))
        return true;

      return this.DtmVariables_1.EnumerableEqual(other.DtmVariables_1) && this.DtmVariable.EnumerableEqual(other.DtmVariable);
    }
        
    public override bool Equals(object obj)
    {
      if(obj == null) 
        return false;

      if(ReferenceEquals(this, obj))
        return true;

      if(obj.GetType() != GetType())
        return false;
            
      return Equals((DtmVariables)obj);
    }

    public override int GetHashCode() =>
      (int)HashCode.Init
        .WithMany(DtmVariables_1)
        .WithMany(DtmVariable);
        
    public static bool operator ==(DtmVariables left, DtmVariables right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(DtmVariables left, DtmVariables right)
    {
      return !Equals(left, right);
    }


    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("nodeId", DataType="ID")]
    public System.String nodeId { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("name")]
    public System.String name { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("descriptor")]
    public System.String descriptor { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlElementAttribute("SemanticInformation")]
    public SemanticInformation[] SemanticInformation { get; set; }
    /// <summary>
    /// Structure consisting of variables. Always used together with a name and a descriptor.
    /// </summary>
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlElementAttribute("DtmVariables")]
    public DtmVariables[] DtmVariables_1 { get; set; }
    /// <summary>
    /// Variable instance.
    /// </summary>
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlElementAttribute("DtmVariable")]
    public DtmVariable[] DtmVariable { get; set; }

    public XmlSchema GetSchema()
    {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "DtmVariables", "x-schema:FDTDataTypesSchema.xml");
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
          case "name":
            this.name = System.String.Intern(reader.Value);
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
      SerializerHelper.ExpectAttribute(this.name == null, "name");
      var SemanticInformation_0_l = new System.Collections.Generic.List<SemanticInformation>();
      var DtmVariables_1_1_l = new System.Collections.Generic.List<DtmVariables>();
      var DtmVariable_2_l = new System.Collections.Generic.List<DtmVariable>();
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
                case "SemanticInformation":
                  SerializerHelper.ReadNew(SemanticInformation_0_l, reader);
                  continue;
                case "DtmVariables":
                  SerializerHelper.ReadNew(DtmVariables_1_1_l, reader);
                  continue;
                case "DtmVariable":
                  SerializerHelper.ReadNew(DtmVariable_2_l, reader);
                  continue;
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  continue;
              }
            case System.Xml.XmlNodeType.Comment:
              continue;
            case System.Xml.XmlNodeType.Whitespace:
              continue;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              continue;
          }
        }
      }
    this.SemanticInformation = SemanticInformation_0_l.ToArray();
    this.DtmVariables_1 = DtmVariables_1_1_l.ToArray();
    this.DtmVariable = DtmVariable_2_l.ToArray();
    
    }

    public void WriteXml(System.Xml.XmlWriter writer)
    {
      writer.WriteStartElement("DtmVariables" , "x-schema:FDTDataTypesSchema.xml");
      if(this.nodeId != null)
      writer.WriteAttributeString("nodeId" , null , this.nodeId);
      writer.WriteAttributeString("name" , null , this.name);
      if(this.descriptor != null)
      writer.WriteAttributeString("descriptor" , null , this.descriptor);
      SerializerHelper.WriteXml(this.SemanticInformation, writer);
      SerializerHelper.WriteXml(this.DtmVariables_1, writer);
      SerializerHelper.WriteXml(this.DtmVariable, writer);
      writer.WriteEndElement();
    }
  }
}
