/*
 * Reads a logicalConnectionPointList element into an array of LogicalConnectionPoint objects in
 * document order. The list element may carry only namespace declarations. Each
 * logicalConnectionPoint child is parsed by a new LogicalConnectionPoint, and any other element,
 * or text, is reported through SerializerHelper. Writing throws NotSupportedException.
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
  public class LogicalConnectionPointList : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    public LogicalConnectionPoint[] LogicalConnectionPoints { get; set; }
    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      List<LogicalConnectionPoint> tmp_LogicalConnectionPoints = new List<LogicalConnectionPoint>();

      SerializerHelper.Expect(reader, XmlNodeType.Element, "logicalConnectionPointList");

      var isEmptyElement = reader.IsEmptyElement;

      for (int i = reader.AttributeCount-1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
  
        // Both the default declaration xmlns and prefixed ones like xmlns:x pass. Any other
        // attribute, including xml:lang, is reported.
        if (String.Intern(reader.Name) != "xmlns" && reader.Prefix != "xmlns")
        {
          SerializerHelper.UnexpectedAttribute(reader);
        }
      }

      // An empty logicalConnectionPointList skips the loop and yields a zero-length array, not
      // null.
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
                case "logicalConnectionPoint":
                  LogicalConnectionPoint tmp_LogicalConnectionPoint = new LogicalConnectionPoint();
                  tmp_LogicalConnectionPoint.ReadXml(reader);
                  tmp_LogicalConnectionPoints.Add(tmp_LogicalConnectionPoint);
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

      // The property is assigned only after the loop, so it is replaced only once reading reaches
      // this element's end.
      LogicalConnectionPoints = tmp_LogicalConnectionPoints.ToArray();
    }

    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }
  }
}
