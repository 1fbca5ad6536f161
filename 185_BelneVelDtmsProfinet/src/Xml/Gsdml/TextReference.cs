/*
 * Abstract reader for a GSDML element that carries only a TextId attribute; the element name comes
 * from the derived class through the constructor. ReadXml checks the element, takes TextId from
 * its attributes and requires it through SerializerHelper.ExpectIf. It then accepts only comments
 * and whitespace as content, sending anything else to SerializerHelper.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  public abstract class TextReference : ITextReference, IXmlReadable
  {
    #region Properties

    private string ElementName { get; }

    /// <summary>Gets or sets the text ID.</summary>
    /// <value>The text ID.</value>
    public string TextId { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Null or empty names throw, so ElementName is always set for the Expect call in ReadXml.
    /// </summary>
    protected TextReference( [NotNull] string elementName )
    {
      if ( string.IsNullOrEmpty( elementName ) )
        throw new ArgumentNullException( nameof( elementName ) );
      ElementName = elementName;
    }

    public void ReadXml( XmlReader reader )
    {
      SerializerHelper.Expect( reader, XmlNodeType.Element, ElementName, "http://www.profibus.com/GSDML/2003/11/DeviceProfile" );
      // Read before the attributes are visited, because MoveToAttribute moves the reader off the
      // element.
      bool isEmptyElement = reader.IsEmptyElement;

      // Cleared first so the missing-attribute check below reflects only this element, even on a
      // reused instance.
      TextId = null;
      for ( int attributeIndex = reader.AttributeCount - 1; attributeIndex >= 0; attributeIndex-- )
      {
        reader.MoveToAttribute( attributeIndex );
        switch ( reader.Name )
        {
        case "xmlns":
          break;
        case "TextId":
          // Interned so repeated ids share one string instance.
          TextId = string.Intern( reader.ReadContentAsString() );
          break;
        default:
          if ( reader.Prefix != "xmlns" )
            SerializerHelper.UnexpectedAttribute( reader );
          break;
        }
      }
      SerializerHelper.ExpectIf( reader, TextId == null, XmlNodeType.Attribute, "TextId", null );

      // An empty element has no end tag, so reading on would consume the following siblings.
      if ( !isEmptyElement )
      {
        while ( reader.Read() )
        {
          XmlNodeType nodeType = reader.NodeType;
          // The loop stops on this element's end tag, leaving the reader there for the caller.
          if ( nodeType == XmlNodeType.EndElement )
            break;
          switch ( nodeType )
          {
            case XmlNodeType.Comment:
            case XmlNodeType.Whitespace:
              break;
            case XmlNodeType.Element:
              var _ = reader.LocalName;
              SerializerHelper.UnexpectedElement( reader );
              break;
            default:
              SerializerHelper.UnexpectedNodeType( reader );
              break;
          }
        }
      }
    }

    #endregion
  }
}
