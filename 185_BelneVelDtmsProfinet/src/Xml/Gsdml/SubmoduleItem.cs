/*
 * Parses a SubmoduleItem element of a GSDML device profile into the SubmoduleItemBase hierarchy.
 * Attributes are read first. RequiredSchemaVersion is handled here, and every other attribute that
 * is not a namespace declaration is offered to the virtual ReadAttribute chain. Child elements are
 * then offered to ReadElement. Anything the chain rejects goes to SerializerHelper, and the
 * identity number and ID are checked before any child is read.
 */
using System.Xml;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;


namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
   public class SubmoduleItem : SubmoduleItemBase
   {
      #region Methods

      public override void ReadXml(XmlReader reader)
      {
         SerializerHelper.Expect(reader, XmlNodeType.Element, "SubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

         // Captured before the attribute loop, because IsEmptyElement reports false once the
         // reader sits on an attribute. Reading it later would let the child loop read past this
         // element into its parent's content.
         bool emptyElement = reader.IsEmptyElement;
         for (int index = reader.AttributeCount - 1; index >= 0; index--)
         {
            reader.MoveToAttribute(index);

            switch (reader.Name)
            {
               case "xmlns":
                  break;
               case "RequiredSchemaVersion":
                  // Parsed from the interned attribute text by VersionString.Parse; left unchanged
                  // when the attribute is absent.
                  RequiredSchemaVersion = VersionString.Parse(string.Intern(reader.ReadContentAsString()));
                  break;
               default:
                  // Prefixed namespace declarations are skipped. Anything else is passed down the
                  // ReadAttribute overrides, which return false when no level knows the name.
                  if (reader.Prefix != "xmlns")
                  {
                     if (!ReadAttribute(reader, reader.LocalName))
                     {
                        SerializerHelper.UnexpectedAttribute(reader);
                     }
                  }
                  break;
            }
         }

         // SubmoduleIdentNumberSpecified and Id are filled by the base classes' ReadAttribute, so
         // these checks only hold once the whole attribute loop has run.
         SerializerHelper.ExpectIf(reader, !SubmoduleIdentNumberSpecified, XmlNodeType.Attribute, "SubmoduleIdentNumber", null);
         SerializerHelper.ExpectIf(reader, Id == null, XmlNodeType.Attribute, "ID", null);

         if (!emptyElement)
         {
            // Reading from the last attribute moves to the first child node. The loop stops on
            // this element's end tag and leaves the reader there for the caller.
            while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
            {
               switch (reader.NodeType)
               {
                  case XmlNodeType.Element:
                  {
                     if (!ReadElement(reader, reader.LocalName))
                     {
                        SerializerHelper.UnexpectedElement(reader);
                     }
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
      #endregion

      #region Public Properties

      /// <summary>
      /// Only assigned when a RequiredSchemaVersion attribute is present.
      /// </summary>
      [JetBrains.Annotations.PublicAPI]
      public VersionString RequiredSchemaVersion { get; set; }



      #endregion Public Properties
   } // SubmoduleItem
} // BelneVel.Dtms.Profinet.Xml.Gsdml
