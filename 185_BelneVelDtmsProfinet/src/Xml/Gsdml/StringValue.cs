/*
 * Base for GSDML elements whose only content is a Value string attribute, with the element name
 * fixed by each subclass through the constructor. ReadXml checks that name, requires Value and
 * rejects child elements. WriteXml emits the same element with just Value, so ElementName ties
 * reading and writing together.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  /// <summary>
  /// Base class for gsdml elements that carry a single Value attribute
  /// </summary>
  public abstract class StringValue : IXmlSerializable, IXmlWritable, IStringValue, IXmlReadable
  {
    protected StringValue(string elementName)
    {
      // An empty name is rejected too, still as ArgumentNullException.
      if (string.IsNullOrEmpty(elementName))
      {
        throw new ArgumentNullException(nameof(elementName));
      }
      this.ElementName = elementName;
    }

    #region Generated

    #region IXmlSerializable Members

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, this.ElementName, "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
      bool isEmptyElement = reader.IsEmptyElement;

      // Read attributes
      this.Value = null;
      int attrCount = reader.AttributeCount;
      for (int i = attrCount - 1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
        var name_t = reader.Name;
        if (name_t == "xmlns")
        {
          continue;
        }
        if (name_t == "Value")
        {
          // Interned so that repeated values across the document share one string instance.
          this.Value = string.Intern(reader.ReadContentAsString());
          continue;
        }
        // Prefixed namespace declarations such as xmlns:x are skipped only after the named checks,
        // so only other attributes reach UnexpectedAttribute.
        if (reader.Prefix == "xmlns")
        {
          continue;
        }

        SerializerHelper.UnexpectedAttribute(reader);
      }

      // Value was cleared before the loop, so a reused instance cannot pass this check with a
      // value left over from an earlier read. An empty Value attribute gives an empty string and
      // passes.
      SerializerHelper.ExpectIf(reader, this.Value == null, XmlNodeType.Attribute, "Value");

      // Read elements
      if (!isEmptyElement)
        while (reader.Read())
        {
          switch (reader.NodeType)
          {
          case XmlNodeType.EndElement:
            goto BreakOuterLoop;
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

    BreakOuterLoop:
      ;
    }

    public void WriteXml(XmlWriter writer)
    {
      writer.WriteStartElement(this.ElementName, "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

      SerializerHelper.WriteAttribute(writer, "Value", this.Value);

      writer.WriteEndElement();
    }

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Set only by the constructor, so it is never null or empty.
    /// </summary>
    private string ElementName { get; set; }
    /// <summary>
    /// Gets or sets <see cref="System.String"/> Value
    /// </summary>
    public string Value { get; set; }

    #endregion
  }
}
