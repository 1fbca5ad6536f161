/*
 * Reads a Text element that pairs a TextId with its string Value. Both come from mandatory
 * attributes and are interned so equal strings share one instance. The two fields are cleared
 * before reading so the presence checks see only this element. The element may not contain child
 * elements or text.
 */
using System.Xml;

using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
   public class Text : ITextReference, IXmlReadable, IText
   {
      #region Methods

      public void ReadXml(XmlReader reader)
      {
         SerializerHelper.Expect(reader, XmlNodeType.Element, "Text", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

         bool emptyElement = reader.IsEmptyElement;
         // Nulling both lets the null checks below act as presence checks. An attribute written as
         // an empty string still counts as present.
         TextId = null;
         Value = null;

         for (int index = reader.AttributeCount - 1; index >= 0; index--)
         {
            reader.MoveToAttribute(index);

            switch (reader.Name)
            {
               case "xmlns":
                  break;
               case "TextId":
                  TextId = string.Intern(reader.ReadContentAsString());
                  break;
               case "Value":
                  Value = string.Intern(reader.ReadContentAsString());
                  break;
               default:
                  if (reader.Prefix != "xmlns")
                  {
                     SerializerHelper.UnexpectedAttribute(reader);
                  }
                  break;
            }
         }

         // Both checks run after the attribute loop, since TextId and Value may come in either
         // order.
         SerializerHelper.ExpectIf(reader, TextId == null, XmlNodeType.Attribute, "TextId", null);
         SerializerHelper.ExpectIf(reader, Value == null, XmlNodeType.Attribute, "Value", null);

         if (!emptyElement)
         {
            // Value comes only from the attribute. Any text node inside the element is reported as
            // unexpected, not read as the value.
            while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
            {
               switch (reader.NodeType)
               {
                  case XmlNodeType.Element:
                  {
                     SerializerHelper.UnexpectedElement(reader);
                     break;
                  }
                  case XmlNodeType.Comment:
                  case XmlNodeType.Whitespace:
                  {
                     break;
                  }
                  default:
                  {
                     SerializerHelper.UnexpectedNodeType(reader);
                     break;
                  }
               }
            }
         }
      }

      #endregion Methods

      #region Public properties

      public string TextId { get; set; }

      public string Value { get; set; }

      #endregion Public properties
   } // Text
} // BelneVel.Dtms.Profinet.Xml.Gsdml
