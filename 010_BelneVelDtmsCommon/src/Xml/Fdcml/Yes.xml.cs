/*
 * Reads a yes element: its default attribute becomes a YesNo value through EnumHelper.ParseYesNo,
 * and its label and help children are collected into arrays in document order. Namespace
 * declarations are skipped, and anything else unexpected is reported through SerializerHelper.
 * Writing is not supported.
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
  public class Yes : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    /// <summary>
    /// Without a default attribute this keeps its current value, which is the YesNo default on a
    /// new instance.
    /// </summary>
    public YesNo Default { get; set; }

    public Label[] Labels { get; set; }

    public Help[] Helps { get; set; }
    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      List<Label> tmp_Labels = new List<Label>();
      List<Help> tmp_Helps = new List<Help>();

      SerializerHelper.Expect(reader, XmlNodeType.Element, "yes");

      // Read before the attribute loop, because IsEmptyElement is false on an attribute node; a
      // self-closing yes with a default attribute would otherwise keep reading past itself.
      var isEmptyElement = reader.IsEmptyElement;

      for (int i = reader.AttributeCount-1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);

        switch (String.Intern(reader.Name))
        {
          case "xmlns":
            continue;

          case "default":
            Default = EnumHelper.ParseYesNo(reader.ReadContentAsString());
            continue;
        }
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
              // A label or help may appear any number of times. Other names, including a nested
              // yes, are reported.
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
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
      }

      // Replaced with fresh arrays on each read, empty when there were no children.
      Labels = tmp_Labels.ToArray();
      Helps = tmp_Helps.ToArray();
    }

    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }
  }
}
