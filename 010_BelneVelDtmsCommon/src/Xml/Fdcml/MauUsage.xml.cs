/*
 * Reads a MAUUsage element whose only content is a ref attribute, stored in Ref. Namespace
 * declarations are ignored. Any other attribute, any child element and any text are reported
 * through SerializerHelper, while comments and whitespace are skipped.
 */
#region

using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

// ReSharper disable InconsistentNaming

#endregion

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
  [CLSCompliant(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class MauUsage : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    public string Ref { get; set; }
    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "MAUUsage");

      // Needed because the reader sits on an attribute after the loop; for a self-closing MAUUsage
      // with a ref, this check keeps the loop from reading into the parent.
      var isEmptyElement = reader.IsEmptyElement;

      for (int i = reader.AttributeCount-1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);

        switch (String.Intern(reader.Name))
        {
          case "xmlns":
            continue;

          // Ref stays null when the attribute is missing on a new instance. The name match is
          // case-sensitive, so an attribute spelled Ref is reported.
          case "ref":
            Ref = reader.ReadContentAsString();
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
              // No child element is valid here, so every one goes to UnexpectedElement.
              switch (reader.LocalName)
              {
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

    }

    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }
  }
}
