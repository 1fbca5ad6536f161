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
  /// A variable with one of the Dtm data types.
  /// </summary>
  [Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class DtmVariable : IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<DtmVariable>
  {
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("nodeId", DataType="ID")]
    public System.String nodeId { get; set; }

    /// <summary>
    /// Equality comparison.
    /// </summary>
    public bool Equals(DtmVariable other)
    {
      if(other == null)
        return false;

      if(ReferenceEquals(this, other))
        return true;

      return string.Equals(name, other.name) && string.Equals(descriptor, other.descriptor) && Equals(Value , other.Value);
    }
        
    public override bool Equals(object obj)
    {
      if(obj == null) 
        return false;

      if(ReferenceEquals(this, obj))
        return true;

      if(obj.GetType() != GetType())
        return false;
            
      return Equals((DtmVariable)obj);
    }

    public override int GetHashCode() =>
      (int)HashCode.Init
        .With(name)
        .With(descriptor)
        .With(Value);
        
    public static bool operator ==(DtmVariable left, DtmVariable right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(DtmVariable left, DtmVariable right)
    {
      return !Equals(left, right);
    }


    /// <summary>
    /// The name of the variable instance.
    /// </summary>
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("name")]
    public System.String name { get; set; }
    /// <summary>
    /// An optional descriptive text for the variable instance.
    /// </summary>
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("descriptor")]
    public System.String descriptor { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlAttributeAttribute("statusFlag")]
    public statusFlag statusFlag { get; set; }
    [GeneratedCodeAttribute("System", "4.0.30319.33440")]
    [XmlIgnore]
    public System.Boolean statusFlagSpecified { get; set; }
    /// <summary>
    /// Added semantic information
    /// </summary>
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlElementAttribute("SemanticInformation")]
    public SemanticInformation[] SemanticInformation { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlElementAttribute("Value")]
    public Value Value { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlElementAttribute("Unit")]
    public Unit Unit { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlElementAttribute("Ranges")]
    public Ranges Ranges { get; set; }
    [GeneratedCodeAttribute("System.Xml.Serialization.XmlReflectionImporter", "2.0.50727.3053")]
    [System.Xml.Serialization.XmlElementAttribute("StatusInformation")]
    public StatusInformation StatusInformation { get; set; }

    public XmlSchema GetSchema()
    {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "DtmVariable", "x-schema:FDTDataTypesSchema.xml");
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
          case "statusFlag":
            this.statusFlag = EnumerationHelper.ParsestatusFlag(System.String.Intern(reader.Value));
            this.statusFlagSpecified = true;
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
                case "Value":
                  this.Value = new Value();
                  this.Value.ReadXml(reader);
                  continue;
                case "Unit":
                  this.Unit = new Unit();
                  this.Unit.ReadXml(reader);
                  continue;
                case "Ranges":
                  this.Ranges = new Ranges();
                  this.Ranges.ReadXml(reader);
                  continue;
                case "StatusInformation":
                  this.StatusInformation = new StatusInformation();
                  this.StatusInformation.ReadXml(reader);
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
    SerializerHelper.ExpectElement(this.Value == null, "Value");
    
    }

    public void WriteXml(System.Xml.XmlWriter writer)
    {
      writer.WriteStartElement("DtmVariable" , "x-schema:FDTDataTypesSchema.xml");
      if(this.nodeId != null)
      writer.WriteAttributeString("nodeId" , null , this.nodeId);
      writer.WriteAttributeString("name" , null , this.name);
      if(this.descriptor != null)
      writer.WriteAttributeString("descriptor" , null , this.descriptor);
      if(this.statusFlagSpecified)
      writer.WriteAttributeString("statusFlag" , null , EnumerationHelper.ToString(this.statusFlag));
      SerializerHelper.WriteXml(this.SemanticInformation, writer);
      if(this.Value != null)
        this.Value.WriteXml(writer);
      if(this.Unit != null)
        this.Unit.WriteXml(writer);
      if(this.Ranges != null)
        this.Ranges.WriteXml(writer);
      if(this.StatusInformation != null)
        this.StatusInformation.WriteXml(writer);
      writer.WriteEndElement();
    }
  }
}
