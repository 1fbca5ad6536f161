/*
 * Reads a SystemDefinedSubmoduleList element into one interface submodule and the built-in port
 * submodules it contains. The element takes no attributes besides namespace declarations. Child
 * elements are dispatched by local name. Ports are gathered in document order and published as an
 * array only after the end tag is reached.
 */
using System.Collections.Generic;
using System.Xml;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
   public class SystemDefinedSubModuleList : IXmlReadable, ISystemDefinedSubModuleList
   {
      #region Methods

      public void ReadXml(XmlReader reader)
      {
         SerializerHelper.Expect(reader, XmlNodeType.Element, "SystemDefinedSubmoduleList", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

         bool emptyElement = reader.IsEmptyElement;
         // Ports are collected here and assigned to PortSubmodules at the end. The property is
         // replaced wholesale on each read and is an empty array, not null, when no
         // PortSubmoduleItem is present.
         List<PortSubmoduleItemBuiltin> usedPortSubmodules = new List<PortSubmoduleItemBuiltin>();

         for (int index = reader.AttributeCount - 1; index >= 0; index--)
         {
            reader.MoveToAttribute(index);

            // Both the plain xmlns declaration and prefixed ones pass; every other attribute is
            // unexpected.
            if (reader.Name != "xmlns" && reader.Prefix != "xmlns")
            {
               SerializerHelper.UnexpectedAttribute(reader);
            }
         }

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
                        case "InterfaceSubmoduleItem":
                           // A second InterfaceSubmoduleItem overwrites the first. If none
                           // appears, the property keeps whatever it held before.
                           InterfaceSubmoduleItem = new InterfaceSubmoduleItem();
                           InterfaceSubmoduleItem.ReadXml(reader);
                           break;
                        case "PortSubmoduleItem":
                           var item = new PortSubmoduleItemBuiltin();
                           item.ReadXml(reader);
                           usedPortSubmodules.Add(item);
                           break;
                        default:
                           SerializerHelper.UnexpectedElement(reader);
                           break;
                     }
                     break;
                  }
                  case XmlNodeType.Comment:
                  case XmlNodeType.Whitespace:
                        break;
                  default:
                           SerializerHelper.UnexpectedNodeType(reader);
                           break;
               }
            }
         }

         // Through array covariance the runtime type stays PortSubmoduleItemBuiltin[]. Storing a
         // different IPortSubmoduleItemBuiltin implementation into PortSubmodules later throws
         // ArrayTypeMismatchException.
         IPortSubmoduleItemBuiltin[] usedPortSubmodules2 = usedPortSubmodules.ToArray();
         PortSubmodules = usedPortSubmodules2;
      }

      #endregion Methods

      #region Public Properties

      public IInterfaceSubmoduleItem InterfaceSubmoduleItem { get; set; }

      public IPortSubmoduleItemBuiltin[] PortSubmodules { get; set; }

      #endregion Public Properties
   } // SystemDefinedSubModuleList
} // BelneVel.Dtms.Profinet.Xml.Gsdml
