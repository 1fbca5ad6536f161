/*
 * Reads a SystemDefinedChannelDiagItem element: a mandatory ErrorType attribute plus optional
 * ExtChannelDiagList and ProfileExtChannelDiagList children, each parsed by its own ReadXml. This
 * override handles every attribute itself with no call into the base class. Any attribute other
 * than ErrorType and namespace declarations is therefore reported as unexpected.
 */
using System.Xml;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
   public class SystemDefinedChannelDiagItem : ChannelDiagItemBase
   {
      #region Methods

      public override void ReadXml(XmlReader reader)
      {
         SerializerHelper.Expect(reader, XmlNodeType.Element, "SystemDefinedChannelDiagItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

         bool emptyElement = reader.IsEmptyElement;
         // Presence is tracked in a local rather than a property. It starts false on every call,
         // so only this element's ErrorType can satisfy the check below.
         bool errorTypeSpecified = false;

         for (int index = reader.AttributeCount - 1; index >= 0; index--)
         {
            reader.MoveToAttribute(index);

            switch (reader.Name)
            {
               case "xmlns":
                  break;
               case "ErrorType":
                  // ErrorType has a private setter, and this is its only assignment in the shown
                  // code.
                  ErrorType = SerializerHelper.ReadContentAsUShort(reader);
                  errorTypeSpecified = true;
                  break;
               default:
                  if (reader.Prefix != "xmlns")
                  {
                     SerializerHelper.UnexpectedAttribute(reader);
                  }
                  break;
            }
         }

         SerializerHelper.ExpectIf(reader, !errorTypeSpecified, XmlNodeType.Attribute, "ErrorType", null);

         if (!emptyElement)
         {
            while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
            {
               switch (reader.NodeType)
               {
                  case XmlNodeType.Element:
                  {
                     switch (reader.LocalName)
                     {
                        // A repeated list element replaces the earlier object. The child's ReadXml
                        // leaves the reader on its last node, so the outer Read continues with the
                        // next sibling.
                        case "ExtChannelDiagList":
                           ExtChannelDiagList = new ExtChannelDiagList();
                           ExtChannelDiagList.ReadXml(reader);
                           break;
                        case "ProfileExtChannelDiagList":
                           ProfileExtChannelDiagList = new ProfileExtChannelDiagList();
                           ProfileExtChannelDiagList.ReadXml(reader);
                           break;
                        default:
                        {
                           SerializerHelper.UnexpectedElement(reader);
                           break;
                        }
                     }
                     break;
                  }
                  case XmlNodeType.Comment:
                  case XmlNodeType.Whitespace:
                  {
                     break;
                  }
                  // Text, CDATA and other node kinds inside the element are reported rather than
                  // ignored.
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

      public ushort ErrorType { get; private set; }

      public ExtChannelDiagList ExtChannelDiagList { get; set; }

      public ProfileExtChannelDiagList ProfileExtChannelDiagList { get; set; }

      #endregion Public properties
   } // SystemDefinedChannelDiagItem
} // BelneVel.Dtms.Profinet.Xml.Gsdml
