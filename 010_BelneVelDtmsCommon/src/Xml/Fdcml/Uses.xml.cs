/*
 * Reads a uses element and stores its ref attribute in Ref. Namespace declarations are ignored.
 * Any other attribute, child element or text is reported through SerializerHelper, and comments
 * and whitespace are skipped.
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
  public class Uses : IXmlSerializable, IXmlReadable, IXmlWritable
  {
    /// <summary>
    /// Holds the ref attribute text as read. It is null on a new instance when the attribute is
    /// absent, and an earlier value survives a later read without ref.
    /// </summary>
    public string Ref { get; set; }
    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "uses");

      var isEmptyElement = reader.IsEmptyElement;

      for (int i = reader.AttributeCount-1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);

        // Matches the qualified name exactly, so a prefixed p:ref is not taken as ref and is
        // reported.
        switch (String.Intern(reader.Name))
        {
          case "xmlns":
            continue;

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

    /// <summary>
    /// Uses objects can only be read; writing throws NotSupportedException.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
      throw new NotSupportedException();
    }
  }
}
