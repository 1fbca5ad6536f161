/*
 * Reads one dedicatedCfgItem element: three attributes set the ID, the type string and the enabled
 * flag. Child elements fill eight arrays plus single Yes and No objects. A dedicatedCfgItem child
 * is read by a new DedicatedCfgItem, so nested items recurse to whatever depth the document has.
 * Each array keeps document order; the attributes and the yes and no children are optional and
 * leave their properties untouched when absent. Writing throws NotSupportedException.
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
  public class DedicatedCfgItem : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    public string UniqueId { get; set; }

    public string DedicatedCfgItemType { get; set; }

    /// <summary>
    /// Parsed by EnumHelper.ParseYesNo from the enabled attribute. Without that attribute it keeps
    /// its current value, which on a new instance is the YesNo default.
    /// </summary>
    public YesNo Enabled { get; set; }

    public Const[] Consts { get; set; }

    public Edit[] Edits { get; set; }

    public DedicatedCfgItem[] DedicatedCfgItems { get; set; }

    public Label[] Labels { get; set; }

    public Help[] Helps { get; set; }

    public Enumeration[] Enumerations { get; set; }

    public SpecificProperty[] SpecificProperties { get; set; }

    public Range[] Ranges { get; set; }

    /// <summary>
    /// Set from a yes child. If several appear, each one replaces the previous, so the last wins;
    /// the property stays null on a new instance when there is none.
    /// </summary>
    public Yes Yes { get; set; }

    public No No { get; set; }
    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      List<Const> tmp_Consts = new List<Const>();
      List<Edit> tmp_Edits = new List<Edit>();
      List<DedicatedCfgItem> tmp_DedicatedCfgItems = new List<DedicatedCfgItem>();
      List<Label> tmp_Labels = new List<Label>();
      List<Help> tmp_Helps = new List<Help>();
      List<Enumeration> tmp_Enumerations = new List<Enumeration>();
      List<SpecificProperty> tmp_SpecificProperties = new List<SpecificProperty>();
      List<Range> tmp_Ranges = new List<Range>();

      SerializerHelper.Expect(reader, XmlNodeType.Element, "dedicatedCfgItem");

      // Captured before the attribute loop because IsEmptyElement is false on an attribute node.
      // For a self-closing dedicatedCfgItem with a uniqueID attribute, the loop below would
      // otherwise read past this element.
      var isEmptyElement = reader.IsEmptyElement;

      for (int i = reader.AttributeCount-1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);

        // The switch compares the qualified name, so a prefixed attribute such as p:enabled
        // matches no case and falls through to the prefix check below. The continue statements
        // skip that check for every handled attribute.
        switch (String.Intern(reader.Name))
        {
          case "xmlns":
            continue;

          case "uniqueID":
            UniqueId = reader.ReadContentAsString();
            continue;

          case "dedicatedCfgItemType":
            DedicatedCfgItemType = reader.ReadContentAsString();
            continue;

          case "enabled":
            Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
            continue;
        }
        // Any other attribute is reported unless it is a prefixed namespace declaration such as
        // xmlns:x.
        if (reader.Prefix != "xmlns")
        {
          SerializerHelper.UnexpectedAttribute(reader);
        }
      }

      if (!isEmptyElement)
      {
        while (reader.Read())
        {
          if (reader.NodeType == XmlNodeType.EndElement)
          {
            break;
          }

          switch (reader.NodeType)
          {
            case XmlNodeType.Element:
              // Children are matched by local name, so any prefix is ignored; the names are
              // compared case-sensitively.
              switch (reader.LocalName)
              {
                case "const":
                  Const tmp_Const = new Const();
                  tmp_Const.ReadXml(reader);
                  tmp_Consts.Add(tmp_Const);
                  break;
                case "edit":
                  Edit tmp_Edit = new Edit();
                  tmp_Edit.ReadXml(reader);
                  tmp_Edits.Add(tmp_Edit);
                  break;
                case "dedicatedCfgItem":
                  DedicatedCfgItem tmp_DedicatedCfgItem = new DedicatedCfgItem();
                  tmp_DedicatedCfgItem.ReadXml(reader);
                  tmp_DedicatedCfgItems.Add(tmp_DedicatedCfgItem);
                  break;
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
                case "enumeration":
                  Enumeration tmp_Enumeration = new Enumeration();
                  tmp_Enumeration.ReadXml(reader);
                  tmp_Enumerations.Add(tmp_Enumeration);
                  break;
                case "specificProperty":
                  SpecificProperty tmp_SpecificProperty = new SpecificProperty();
                  tmp_SpecificProperty.ReadXml(reader);
                  tmp_SpecificProperties.Add(tmp_SpecificProperty);
                  break;
                case "range":
                  Range tmp_Range = new Range();
                  tmp_Range.ReadXml(reader);
                  tmp_Ranges.Add(tmp_Range);
                  break;
                case "yes":
                  Yes = new Yes();
                  Yes.ReadXml(reader);
                  break;
                case "no":
                  No = new No();
                  No.ReadXml(reader);
                  break;
                default:
                  // If UnexpectedElement returns without moving past the unknown element, this
                  // loop carries on into that element's content, and that element's end tag ends
                  // the loop early.
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;

            case XmlNodeType.Comment:
              break;

            case XmlNodeType.Whitespace:
              break;

            // Text, CDATA, significant whitespace and processing instructions land here; only
            // comments and plain whitespace are skipped.
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
      }

      // The arrays are rebuilt on every call, while UniqueId, DedicatedCfgItemType, Enabled, Yes
      // and No keep their earlier values when absent. Reusing one instance for two reads can
      // therefore mix data from both.
      Consts = tmp_Consts.ToArray();
      Edits = tmp_Edits.ToArray();
      DedicatedCfgItems = tmp_DedicatedCfgItems.ToArray();
      Labels = tmp_Labels.ToArray();
      Helps = tmp_Helps.ToArray();
      Enumerations = tmp_Enumerations.ToArray();
      SpecificProperties = tmp_SpecificProperties.ToArray();
      Ranges = tmp_Ranges.ToArray();
    }

    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }

  }
}
