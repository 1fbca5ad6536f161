/*
 * Reads a processDataItem element: five attributes give its ID, direction, signal type, type
 * string and enabled flag, with each enum parsed by EnumHelper. Child elements add labels, helps,
 * uses, specific properties and nested processDataItem children; the nested ones recurse through a
 * new ProcessDataItem. There is also a single accessPath text and a single datatype object. The
 * arrays follow document order, and the singular values keep the last occurrence. Writing throws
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
  public class ProcessDataItem : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    public string UniqueId { get; set; }
    public ProcessDataItemDirection Direction { get; set; }
    public SignalType SignalType { get; set; }
    public string ProcessDataItemType { get; set; }
    public YesNo Enabled { get; set; }
    public Label[] Labels { get; set; }

    public Help[] Helps { get; set; }
    /// <summary>
    /// Holds the text of the accessPath child, taken with ReadString; it stays null on a new
    /// instance when no accessPath child appears.
    /// </summary>
    public string AccessPath { get; set; }
    /// <summary>
    /// Read from a datatype child, spelled all in lower case; null on a new instance when absent.
    /// </summary>
    public DataType DataType { get; set; }

    public ProcessDataItem[] ProcessDataItems { get; set; }

    public Uses[] Useses { get; set; }

    public SpecificProperty[] SpecificProperties { get; set; }

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      List<Label> tmp_Labels = new List<Label>();
      List<Help> tmp_Helps = new List<Help>();
      List<ProcessDataItem> tmp_ProcessDataItems = new List<ProcessDataItem>();
      List<Uses> tmp_Useses = new List<Uses>();
      List<SpecificProperty> tmp_SpecificProperties = new List<SpecificProperty>();

      SerializerHelper.Expect(reader, XmlNodeType.Element, "processDataItem");

      // Taken before MoveToAttribute, after which IsEmptyElement reports false. A self-closing
      // element with attributes would otherwise read on into the parent.
      var isEmptyElement = reader.IsEmptyElement;

      for (int i = reader.AttributeCount-1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);

        // Only these five unprefixed names are handled. A repeated read on the same object
        // overwrites them only when they are present.
        switch (String.Intern(reader.Name))
        {
          case "xmlns":
            continue;

          case "uniqueID":
            UniqueId = reader.ReadContentAsString();
            continue;

          case "direction":
            // Direction and SignalType convert the raw attribute text through EnumHelper; what
            // happens with an unknown value is decided by those parsers.
            Direction = EnumHelper.ParseProcessDataItemDirection(reader.ReadContentAsString());
            continue;

          case "signalType":
            SignalType = EnumHelper.ParseSignalType(reader.ReadContentAsString());
            continue;

          case "processDataItemType":
            ProcessDataItemType = reader.ReadContentAsString();
            continue;

          case "enabled":
            Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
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
                case "processDataItem":
                  ProcessDataItem tmp_ProcessDataItem = new ProcessDataItem();
                  tmp_ProcessDataItem.ReadXml(reader);
                  tmp_ProcessDataItems.Add(tmp_ProcessDataItem);
                  break;
                case "accessPath":
                  // ReadString gathers the element's text, so an accessPath element holding a/b
                  // gives "a/b". A second accessPath replaces the first.
                  AccessPath = reader.ReadString();
                  break;
                case "datatype":
                  // A new DataType is built for each datatype child, so only the last one is kept.
                  DataType = new DataType();
                  DataType.ReadXml(reader);
                  break;
                case "uses":
                  Uses tmp_Uses = new Uses();
                  tmp_Uses.ReadXml(reader);
                  tmp_Useses.Add(tmp_Uses);
                  break;
                case "specificProperty":
                  SpecificProperty tmp_SpecificProperty = new SpecificProperty();
                  tmp_SpecificProperty.ReadXml(reader);
                  tmp_SpecificProperties.Add(tmp_SpecificProperty);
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

      // The arrays are always replaced, even with zero elements, while the attribute values,
      // AccessPath and DataType change only when their source appears.
      Labels = tmp_Labels.ToArray();
      Helps = tmp_Helps.ToArray();
      ProcessDataItems = tmp_ProcessDataItems.ToArray();
      Useses = tmp_Useses.ToArray();
      SpecificProperties = tmp_SpecificProperties.ToArray();
    }

    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }

  }
}
