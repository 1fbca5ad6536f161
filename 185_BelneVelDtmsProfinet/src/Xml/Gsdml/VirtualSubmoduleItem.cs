/*
 * Reads a VirtualSubmoduleItem element by handing each attribute to ReadAttribute and each child
 * element to ReadElement from SubmoduleItemBase. Anything those methods return false for is
 * reported through SerializerHelper. SubmoduleIdentNumber and ID are then required. GetIoData
 * supplies a default with IoCsLength and IoPsLength of 1 when no IoData was read.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  public class VirtualSubmoduleItem : SubmoduleItemBase, IVirtualSubmoduleItem, ISubmoduleItemBase, IAnySubmoduleItemBase
  {
    public override IIoData GetIoData()
    {
      IIoData result = IoData;
      // The default is built on each call and is not stored, so IoData stays null.
      if( result == null )
      {
        result = new IoData
        {
          IoCsLength = 1,
          IoPsLength = 1,
        };
      }

      return result;
    }

    public override void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "VirtualSubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
      bool isEmptyElement = reader.IsEmptyElement;
      for (int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex--)
      {
        reader.MoveToAttribute( attributeIndex );
        // Namespace declarations have no special case here, so ReadAttribute's return value
        // decides whether xmlns attributes are reported.
        if( ! ReadAttribute( reader, reader.Name ) )
          SerializerHelper.UnexpectedAttribute( reader );
      }
      // These checks run after all attributes are read, so attribute order does not matter.
      SerializerHelper.ExpectIf(reader,
        SubmoduleIdentNumberSpecified == false,
        XmlNodeType.Attribute, "SubmoduleIdentNumber", null);
      SerializerHelper.ExpectIf(reader,
        Id == null,
        XmlNodeType.Attribute, "ID", null);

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
              if( ! ReadElement( reader, reader.LocalName ) )
                  SerializerHelper.UnexpectedElement(reader);
              break;
            case XmlNodeType.Comment:
            case XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
      }
    }

  }
}
