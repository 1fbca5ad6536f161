/*
 * Reads a logicalConnectionPoint element into its attribute values and four child arrays: labels,
 * helps, uses and provides references. Six attributes are recognised: maxRelationships is parsed
 * as an unsigned integer, and newLevel and enabled go through EnumHelper.ParseYesNo. Children are
 * read by their own ReadXml methods and collected in document order. No child of this type nests
 * another connection point. Writing is not supported.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

// ReSharper disable InconsistentNaming

#endregion

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
  [CLSCompliant(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class LogicalConnectionPoint : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    public string UniqueId { get; set; }

    public string LogicalConnectionPointType { get; set; }

    public string Role { get; set; }

    /// <summary>
    /// Taken from maxRelationships with UInt32.Parse: "4" gives 4, while "-1" or "4294967296"
    /// throws OverflowException and "many" throws FormatException. Without the attribute it keeps
    /// its current value, 0 on a new instance.
    /// </summary>
    public uint MaxRelationships { get; set; }

    public Label[] Labels { get; set; }

    public Help[] Helps { get; set; }

    public YesNo NewLevel { get; set; }

    public YesNo Enabled { get; set; }

    public Uses[] Useses { get; set; }

    public Provides[] Provideses { get; set; }
    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      List<Label> tmp_Labels = new List<Label>();
      List<Help> tmp_Helps = new List<Help>();
      List<Uses> tmp_Useses = new List<Uses>();
      List<Provides> tmp_Provideses = new List<Provides>();

      SerializerHelper.Expect(reader, XmlNodeType.Element, "logicalConnectionPoint");

      // Must be read before MoveToAttribute, which leaves the reader on an attribute, where
      // IsEmptyElement is false.
      var isEmptyElement = reader.IsEmptyElement;

      // Attributes are visited last to first. Afterward the reader rests on the first attribute,
      // and the Read below moves from there to the element's first child node.
      for (int i = reader.AttributeCount-1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);

        switch (String.Intern(reader.Name))
        {
          case "xmlns":
            continue;

          case "logicalConnectionPointType":
            LogicalConnectionPointType = reader.ReadContentAsString();
            continue;

          case "role":
            Role = reader.ReadContentAsString();
            continue;

          case "maxRelationships":
            MaxRelationships = UInt32.Parse(reader.ReadContentAsString());
            continue;

          case "newLevel":
            NewLevel = EnumHelper.ParseYesNo(reader.ReadContentAsString());
            continue;

          case "enabled":
            Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
            continue;

          case "uniqueID":
            UniqueId = reader.ReadContentAsString();
            continue;
        }
        if (reader.Prefix != "xmlns")
        {
          SerializerHelper.UnexpectedAttribute(reader);
        }
      }

      if (!isEmptyElement)
      {
        // The loop stops at the first end tag at this level, which is this element's own, because
        // every child reader consumes its content through to its own end tag.
        while (reader.Read())
        {
          if (reader.NodeType == XmlNodeType.EndElement)
          {
            break;
          }

          switch (reader.NodeType)
          {
            case XmlNodeType.Element:
              switch (reader.LocalName)
              {
                case "label":
                  Label tmp_Label = new Label();
                  tmp_Label.ReadXml(reader);
                  tmp_Labels.Add(tmp_Label);
                  break;
                case "help":
                  Help tmp_Help = new Help();
                  tmp_Help.ReadXml(reader);
                  tmp_Helps.Add(tmp_Help);
                  break;
                case "uses":
                  Uses tmp_Uses = new Uses();
                  tmp_Uses.ReadXml(reader);
                  tmp_Useses.Add(tmp_Uses);
                  break;
                case "provides":
                  Provides tmp_Provides = new Provides();
                  tmp_Provides.ReadXml(reader);
                  tmp_Provideses.Add(tmp_Provides);
                  break;
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;

            case XmlNodeType.Comment:
              break;

            case XmlNodeType.Whitespace:
              break;

            default:
              // Text content, such as a bare string inside logicalConnectionPoint, is reported
              // here rather than ignored.
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
      }

      Labels = tmp_Labels.ToArray();
      Helps = tmp_Helps.ToArray();
      Useses = tmp_Useses.ToArray();
      Provideses = tmp_Provideses.ToArray();
    }

    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }

  }
}
