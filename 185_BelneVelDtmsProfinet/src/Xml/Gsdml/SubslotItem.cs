/*
 * Reads a SubslotItem element into a subslot number and a TextId reference, both required as
 * attributes. The fields that drive the mandatory checks are reset before the attribute loop, so a
 * reused instance does not carry values over from an earlier element. The element may hold only
 * comments and whitespace.
 */
using System.Xml;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
   public class SubslotItem : ITextReference, IXmlReadable, ISubslotItem
   {
      #region Methods

      public void ReadXml(XmlReader reader)
      {
         SerializerHelper.Expect(reader, XmlNodeType.Element, "SubslotItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

         // Reset together with TextId so the two ExpectIf calls below see only this element's
         // attributes.
         SubslotNumberSpecified = false;
         bool emptyElement = reader.IsEmptyElement;
         TextId = null;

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
               case "SubslotNumber":
                  // The Specified flag, not the value, proves presence, since a parsed 0 looks the
                  // same as the default.
                  SubslotNumber = SerializerHelper.ReadContentAsUInt(reader);
                  SubslotNumberSpecified = true;
                  break;
               default:
                  if (reader.Prefix != "xmlns")
                  {
                     SerializerHelper.UnexpectedAttribute(reader);
                  }
                  break;
            }
         }

         SerializerHelper.ExpectIf(reader, TextId == null, XmlNodeType.Attribute, "TextId", null);
         // Runs after the loop, so SubslotNumber and TextId may appear in either order.
         SerializerHelper.ExpectIf(reader, !SubslotNumberSpecified, XmlNodeType.Attribute, "SubslotNumber", null);

         // For a self-closing element no further Read is done, so the reader stays on this element
         // for the caller.
         if (!emptyElement)
         {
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

      public uint SubslotNumber { get; set; }

      /// <summary>
      /// True only when the last ReadXml found a SubslotNumber attribute.
      /// </summary>
      public bool SubslotNumberSpecified { get; set; }

      #endregion Public properties
   } // SubslotItem
} // BelneVel.Dtms.Profinet.Xml.Gsdml
