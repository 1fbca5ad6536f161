/*
 * Reads a processDataItemList element into labels, helps and processDataItem entries, each kept as
 * an array in document order. The list accepts only namespace declarations as attributes. Known
 * children are parsed by new objects' ReadXml, and unknown elements or text are reported through
 * SerializerHelper. Writing is not supported.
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
  public class ProcessDataItemList : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    public Label[] Labels { get; set; }

    public Help[] Helps { get; set; }

    public ProcessDataItem[] ProcessDataItems { get; set; }

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      List<Label> tmp_Labels = new List<Label>();
      List<Help> tmp_Helps = new List<Help>();
      List<ProcessDataItem> tmp_ProcessDataItems = new List<ProcessDataItem>();

      SerializerHelper.Expect(reader, XmlNodeType.Element, "processDataItemList");

      // Must be cached while the reader is on the element. After MoveToAttribute it reports false,
      // and an empty list would then swallow the parent's following nodes.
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
        while (reader.Read())
        {
          if (reader.NodeType == XmlNodeType.EndElement)
          {
            // This break leaves the while loop; the break statements inside the switch below end
            // only a case.
            break;
          }

          switch (reader.NodeType)
          {
            case XmlNodeType.Element:
              // Labels, helps and items may be interleaved in any order; each goes to its own
              // list.
              switch (reader.LocalName)
              {
                case "processDataItem":
                  ProcessDataItem tmp_ProcessDataItem = new ProcessDataItem();
                  tmp_ProcessDataItem.ReadXml(reader);
                  tmp_ProcessDataItems.Add(tmp_ProcessDataItem);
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

      // An empty or childless list yields three zero-length arrays.
      Labels = tmp_Labels.ToArray();
      Helps = tmp_Helps.ToArray();
      ProcessDataItems = tmp_ProcessDataItems.ToArray();
    }

    /// <summary>
    /// Serializing this type throws NotSupportedException; only reading is implemented.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }

  }
}
