/*
 * Reads a MAUUsageList element into an array of MauUsage objects, one per MAUUsage child, in
 * document order. Only namespace-declaration attributes are accepted. Each child is parsed by its
 * own ReadXml, and anything other than those children, comments and whitespace is reported.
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
  public class MauUsageList : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    public MauUsage[] MauUsages { get; set; }

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      List<MauUsage> tmp_MauUsages = new List<MauUsage>();

      SerializerHelper.Expect(reader, XmlNodeType.Element, "MAUUsageList");

      var isEmptyElement = reader.IsEmptyElement;

      for (int i = reader.AttributeCount-1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
  
        // Attributes are only checked, never stored, since the list has no attribute properties.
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
            break;
          }

          switch (reader.NodeType)
          {
            case XmlNodeType.Element:
              switch (reader.LocalName)
              {
                // The local name must match exactly, so mauUsage or MAUUSAGE is treated as
                // unexpected.
                case "MAUUsage":
                  MauUsage tmp_MauUsage = new MauUsage();
                  tmp_MauUsage.ReadXml(reader);
                  tmp_MauUsages.Add(tmp_MauUsage);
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

      // Zero children produce an empty array, so callers can iterate MauUsages after ReadXml
      // without a null check.
      MauUsages = tmp_MauUsages.ToArray();
    }

    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }

  }
}
