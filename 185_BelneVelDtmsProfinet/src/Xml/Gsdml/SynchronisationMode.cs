/*
 * Reads a SynchronisationMode element whose settings are all carried as attributes: a role, jitter
 * values, T_PLL_MAX and the supported protocols. Each attribute sets its value and a matching
 * Specified flag. MaxLocalJitter is the only one the reader insists on. Child elements and text
 * are passed to SerializerHelper as unexpected, while comments and whitespace are skipped.
 */
using System.Xml;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
   public class SynchronisationMode : IXmlReadable
   {
      #region Methods

      public void ReadXml(XmlReader reader)
      {
         SerializerHelper.Expect(reader, XmlNodeType.Element, "SynchronisationMode", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

         // Taken on the element node, before MoveToAttribute changes what IsEmptyElement reports.
         bool emptyElement = reader.IsEmptyElement;
         for (int index = reader.AttributeCount - 1; index >= 0; index--)
         {
            reader.MoveToAttribute(index);

            switch (reader.Name)
            {
               case "xmlns":
                  break;
               case "SupportedRole":
                  SupportedRole = string.Intern(reader.ReadContentAsString());
                  SupportedRoleSpecified = true;
                  break;
               case "MaxLocalJitter":
                  // SerializerHelper converts the text to ushort. The Specified flag records
                  // presence separately, because 0 cannot be told apart from an unset value.
                  MaxLocalJitter = SerializerHelper.ReadContentAsUShort(reader);
                  MaxLocalJitterSpecified = true;
                  break;
               case "T_PLL_MAX":
                  // The XML name T_PLL_MAX is stored under TPllMax.
                  TPllMax = SerializerHelper.ReadContentAsUShort(reader);
                  TPllMaxSpecified = true;
                  break;
               case "PeerToPeerJitter":
                  PeerToPeerJitter = SerializerHelper.ReadContentAsUShort(reader);
                  PeerToPeerJitterSpecified = true;
                  break;
               case "SupportedSyncProtocols":
                  SupportedSyncProtocols = string.Intern(reader.ReadContentAsString());
                  SupportedSyncProtocolsSpecified = true;
                  break;
               default:
                  // Namespace declarations with the xmlns prefix are ignored; any other unknown
                  // attribute is reported.
                  if (reader.Prefix != "xmlns")
                  {
                     SerializerHelper.UnexpectedAttribute(reader);
                  }
                  break;
            }
         }

         // Only MaxLocalJitter is required. The other four settings may be absent, which leaves
         // their Specified flags false on a new instance.
         SerializerHelper.ExpectIf(reader, !MaxLocalJitterSpecified, XmlNodeType.Attribute, "MaxLocalJitter", null);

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

      #region Public Properties

      public ushort MaxLocalJitter { get; set; }

      /// <summary>
      /// Set by ReadXml when the attribute is present; the required check relies on it.
      /// </summary>
      public bool MaxLocalJitterSpecified { get; set; }

      public ushort PeerToPeerJitter { get; set; }

      public bool PeerToPeerJitterSpecified { get; set; }

      public string SupportedRole { get; set; }

      public bool SupportedRoleSpecified { get; set; }

      public string SupportedSyncProtocols { get; set; }

      public bool SupportedSyncProtocolsSpecified { get; set; }

      public ushort TPllMax { get; set; }

      public bool TPllMaxSpecified { get; set; }

      #endregion Public Properties
   } // SynchronisationMode
} // BelneVel.Dtms.Profinet.Xml.Gsdml
