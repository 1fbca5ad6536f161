/*
 * Reads a UnitDiagTypeItem element with a required UserStructureIdentifier attribute, any number
 * of Ref children and a Name child. Each child reads itself through its own ReadXml. Refs are
 * collected into a list in document order and published as the Refs array after the loop. Unknown
 * attributes, elements and node kinds go to SerializerHelper.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System.Collections.Generic;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  public class UnitDiagTypeItem : IUnitDiagTypeItem, IXmlReadable
  {
    [PublicAPI]
    [Mandatory]
    [SupportedVersion(GSDML.V2_32)]
    public Name Name { get; private set; }

    #region Methods

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "UnitDiagTypeItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
      bool isEmptyElement = reader.IsEmptyElement;
      // Ref entries are gathered here and copied to Refs only once the whole element has been
      // read.
      var refs = new List<Ref>();

      for (int i = reader.AttributeCount - 1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
        switch (reader.Name)
        {
        case "xmlns":
            continue;
        case "UserStructureIdentifier":
            UserStructureIdentifier = SerializerHelper.ReadContentAsUShort(reader);
            // The flag is what the required-attribute check below tests, since 0 is a valid
            // identifier.
            UserStructureIdentifierSpecified = true;
            continue;
        default:
          if (reader.Prefix != "xmlns")
            SerializerHelper.UnexpectedAttribute(reader);
          continue;
        }
      }
      SerializerHelper.ExpectIf(reader, !UserStructureIdentifierSpecified,
        XmlNodeType.Attribute, "UserStructureIdentifier", null);

      if (!isEmptyElement)
      {
        while (reader.Read())
        {
          XmlNodeType nodeType = reader.NodeType;
          if (nodeType == XmlNodeType.EndElement)
            break;
          switch (nodeType)
          {
            case XmlNodeType.Element:
              string localName = reader.LocalName;
              switch (localName)
              {
              case "Ref":
                  var entry = new Ref();
                  // Ref.ReadXml consumes the child element and leaves the reader on its end.
                  entry.ReadXml(reader);
                  refs.Add(entry);
                  // Each continue here resumes the outer while loop. Without it, control would
                  // fall through to the UnexpectedNodeType call after the switch.
                  continue;
              case "Name":
                  // If Name appears more than once, the last one read replaces earlier ones.
                  Name = new Name();
                  Name.ReadXml(reader);
                  continue;
              default:
                  SerializerHelper.UnexpectedElement(reader);
                  continue;
              }
            case XmlNodeType.Comment:
            case XmlNodeType.Whitespace:
              continue;
          }
          // This is reached only by node kinds that no case handled with continue.
          SerializerHelper.UnexpectedNodeType(reader);
        }
      }
      // Refs is assigned in every case, as an empty array when there were no Ref children or the
      // element was empty.
      IRef[] refArray = refs.ToArray();
      Refs = refArray;
    }

    #endregion

    #region Properties

    public IRef[] Refs { get; set; }

    public ushort UserStructureIdentifier { get; set; }

    public bool UserStructureIdentifierSpecified { get; set; }

    #endregion
  }
}
