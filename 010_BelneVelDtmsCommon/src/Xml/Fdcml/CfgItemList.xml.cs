/*
 * Reads a cfgItemList element from an XmlReader into three arrays: labels, helps and dedicated
 * configuration items, each in document order. ReadXml checks the start tag and reports any
 * attribute that is not a namespace declaration. It then walks the children, handing each known
 * child to a fresh object's ReadXml and collecting the result. Writing throws
 * NotSupportedException.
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
  public class CfgItemList : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    public Label[] Lables { get; set; }

    public Help[] Helps { get; set; }

    public DedicatedCfgItem[] DedicatedCfgItems { get; set; }

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      List<Label> tmp_Lables = new List<Label>();
      List<Help> tmp_Helps = new List<Help>();
      List<DedicatedCfgItem> tmp_DedicatedCfgItems = new List<DedicatedCfgItem>();

      SerializerHelper.Expect(reader, XmlNodeType.Element, "cfgItemList");

      // IsEmptyElement must be read here, while the reader is still on the element. Once
      // MoveToAttribute runs it reports false, so a self-closing cfgItemList with attributes would
      // otherwise send the loop below into the parent's content.
      var isEmptyElement = reader.IsEmptyElement;

      for (int i = reader.AttributeCount-1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
  
        if (String.Intern(reader.Name) != "xmlns" && reader.Prefix != "xmlns")
        {
          SerializerHelper.UnexpectedAttribute(reader);
        }
      }

      if (!isEmptyElement)
      {
        // Each child's ReadXml leaves the reader on that child's last node, so this Read steps to
        // the next sibling. The first end tag met at this level is cfgItemList's own and stops the
        // loop.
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
                case "dedicatedCfgItem":
                  DedicatedCfgItem tmp_DedicatedCfgItem = new DedicatedCfgItem();
                  tmp_DedicatedCfgItem.ReadXml(reader);
                  tmp_DedicatedCfgItems.Add(tmp_DedicatedCfgItem);
                  break;
                case "label":
                  Label tmp_Label = new Label();
                  tmp_Label.ReadXml(reader);
                  tmp_Lables.Add(tmp_Label);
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

      // The lists become arrays even when nothing was read, so after ReadXml all three properties
      // hold arrays, zero-length for an empty element, never null.
      Lables = tmp_Lables.ToArray();
      Helps = tmp_Helps.ToArray();
      DedicatedCfgItems = tmp_DedicatedCfgItems.ToArray();
    }

    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }

  }
}
