/*
 * Reads a SubmoduleItemRef element, which names a submodule item through its SubmoduleItemTarget
 * attribute and carries three subslot range lists. Only attributes are accepted, and the target is
 * mandatory. Any child element or non-whitespace content is passed to SerializerHelper as
 * unexpected. The subslot lists are parsed by Range<ushort>.ParseList from interned attribute
 * text.
 */
using System.Xml;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
   public class SubmoduleItemRef : IXmlReadable, ISubmoduleItemRef
   {
      #region Methods

      public void ReadXml(XmlReader reader)
      {
         SerializerHelper.Expect(reader, XmlNodeType.Element, "SubmoduleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

         bool emptyElement = reader.IsEmptyElement;

         // Cleared first so the mandatory check below reflects this element only, even when the
         // object is read more than once.
         SubmoduleItemTarget = null;
         AllowedInSubslots = null;

         for (int index = reader.AttributeCount - 1; index >= 0; index--)
         {
            reader.MoveToAttribute(index);

            switch (reader.Name)
            {
               case "xmlns":
                  break;
               case "SubmoduleItemTarget":
                  // Interned so equal target strings across the profile share one instance.
                  SubmoduleItemTarget = string.Intern(reader.ReadContentAsString());
                  break;
               case "AllowedInSubslots":
                  AllowedInSubslots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
                  break;
               case "FixedInSubslots":
                  FixedInSubslots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
                  break;
               case "UsedInSubslots":
                  UsedInSubslots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
                  break;
               default:
                  if (reader.Prefix != "xmlns")
                  {
                     SerializerHelper.UnexpectedAttribute(reader);
                  }
                  break;
            }
         }

         // Checked after the whole loop because attributes may come in any order. An attribute
         // written as an empty string still yields a non-null value and passes.
         SerializerHelper.ExpectIf(reader, SubmoduleItemTarget == null, XmlNodeType.Attribute, "SubmoduleItemTarget", null);

         if (!emptyElement)
         {
            // Content is consumed up to this element's end tag. Comments and whitespace are the
            // only nodes let through silently.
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

      #region Public Properties

      /// <summary>
      /// Null when the attribute was absent, because ReadXml resets it on every read.
      /// </summary>
      public Range<ushort> AllowedInSubslots { get; set; }

      public Range<ushort> FixedInSubslots { get; set; }

      public string SubmoduleItemTarget { get; set; }

      public Range<ushort> UsedInSubslots { get; set; }

      #endregion Public Properties
   } // SubmoduleItemRef
} // BelneVel.Dtms.Profinet.Xml.Gsdml
