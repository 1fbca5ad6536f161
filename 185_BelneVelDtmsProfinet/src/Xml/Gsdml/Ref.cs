using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  /// <summary>
  /// Represents the gsdml element /ProfileHeader/ProfileBody/ApplicationProcess/DeviceFunction/Parameter/RecordDataList/ParameterRecordDataItem/Ref
  /// </summary>
  ///
  public class Ref : ITextReference, IXmlReadable, IRef
  {
    /// <summary>
    /// These default to true, so a Ref without Changeable or Visible attributes is treated as
    /// editable and shown. The matching Specified flags stay false.
    /// </summary>
    public Ref()
    {
      this.Visible = true;
      this.Changeable = true;
    }

    #region Generated

    #region IXmlReadable Members

    /// <summary>
    /// Reads a Ref element. DataType, ByteOffset and TextId are required attributes, and
    /// DefaultValue is converted into a typed value once DataType is known.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "Ref", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
      bool isEmptyElement = reader.IsEmptyElement;

      // Read attributes
      int attrCount = reader.AttributeCount;
      // Every attribute is read before the required checks and the DefaultValue conversion, so
      // attribute order in the file does not matter.
      for (int i = attrCount - 1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
        switch (reader.Name)
        {
        case "xmlns":
          continue;
        case "TextId":
          this.TextId = string.Intern(reader.ReadContentAsString());
          continue;
        case "ValueItemTarget":
          this.ValueItemTarget = string.Intern(reader.ReadContentAsString());
          continue;
        case "DataType":
          // An unrecognised data type name becomes ProfinetDataType.Unknown instead of failing.
          // DataTypeSpecified is still set, so the required check below passes anyway.
          this.DataType = EnumHelper.ParseEnum<ProfinetDataType>(string.Intern(reader.ReadContentAsString()), ProfinetDataType.Unknown);
          this.DataTypeSpecified = true;
          continue;
        case "ByteOffset":
          this.ByteOffset = SerializerHelper.ReadContentAsUShort(reader);
          this.ByteOffsetSpecified = true;
          continue;
        case "BitOffset":
          this.BitOffset = SerializerHelper.ReadContentAsUShort(reader);
          this.BitOffsetSpecified = true;
          continue;
        case "BitLength":
          this.BitLength = SerializerHelper.ReadContentAsUShort(reader);
          this.BitLengthSpecified = true;
          continue;
        case "DefaultValue":
          // The value is kept as a string for now, because DataType may appear later in the
          // attribute list.
          this.DefaultValue = string.Intern(reader.ReadContentAsString());
          continue;
        case "AllowedValues":
          this.AllowedValues = Range<double>.ParseList(string.Intern(reader.ReadContentAsString()));
          continue;
        case "Changeable":
          this.Changeable = reader.ReadContentAsBoolean();
          this.ChangeableSpecified = true;
          continue;
        case "Visible":
          this.Visible = reader.ReadContentAsBoolean();
          this.VisibleSpecified = true;
          continue;
        case "Length":
          this.Length = SerializerHelper.ReadContentAsUShort(reader);
          this.LengthSpecified = true;
          continue;
        case "ID":
          this.ID = string.Intern(reader.ReadContentAsString());
          this.IDSpecified = true;
          continue;
        default:
          // Prefixed namespace declarations such as xmlns:x are skipped here, since they do not
          // match the exact case above.
          if (reader.Prefix == "xmlns")
          {
            continue;
          }
          SerializerHelper.UnexpectedAttribute(reader);
          break;
        }
      }

      // These checks run only after all attributes are read, so they are independent of attribute
      // order.
      SerializerHelper.ExpectIf(reader, !this.DataTypeSpecified, XmlNodeType.Attribute, "DataType");
      SerializerHelper.ExpectIf(reader, !this.ByteOffsetSpecified, XmlNodeType.Attribute, "ByteOffset");
      // The check tests the TextId property but reports the name TextID.
      SerializerHelper.ExpectIf(reader, this.TextId == null, XmlNodeType.Attribute, "TextID");

      // This conversion must follow the attribute loop. If it ran inside the loop, DefaultValue
      // would be parsed with whatever DataType was set at that moment. When no DefaultValue
      // attribute exists, a null string is passed in.
      this.DefaultValue = GsdmlExtensions.Parse(this.DataType, this.DefaultValue as string);


      // DataItem children are parsed so the reader moves past them and errors are reported, but
      // the list is never stored on the Ref.
      var items =new List<DataItem>();


      // Read elements
      if (!isEmptyElement)
        while (reader.Read())
        {
          var nt = reader.NodeType;

          switch (nt)
          {
          // The first EndElement seen is this element's closing tag, because each DataItem
          // consumes its own subtree.
          case XmlNodeType.EndElement:
            goto BreakOuterLoop;
          case XmlNodeType.Element:
            switch (string.Intern(reader.LocalName))
            {
            case "DataItem":
              var dataItem = new DataItem();
              dataItem.ReadXml(reader);
              items.Add(dataItem);
              break;
            default:
              SerializerHelper.UnexpectedElement(reader);
              break;
            }

            break;
          case XmlNodeType.Comment:
            break;
          case XmlNodeType.Whitespace:
            break;
          default:
            SerializerHelper.UnexpectedNodeType(reader);
            break;
          }
        }

    BreakOuterLoop:
      ;
    }
    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets <see cref="BelneVel.Dtms.Profinet.Xml.Gsdml.Data.Range{double}"/> AllowedValues
    /// </summary>
    public Range<double> AllowedValues { get; set; }

    /// <summary>
    /// Gets or sets <see cref="System.Int32"/> BitLength
    /// </summary>
    public int BitLength { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether BitLength is specified
    /// </summary>
    public bool BitLengthSpecified { get; set; }

    /// <summary>
    /// Gets or sets <see cref="System.UInt16"/> BitOffset
    /// </summary>
    public ushort BitOffset { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether BitOffset is specified
    /// </summary>
    public bool BitOffsetSpecified { get; set; }

    /// <summary>
    /// Gets or sets <see cref="System.UInt16"/> ByteOffset
    /// </summary>
    public ushort ByteOffset { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether ByteOffset is specified
    /// </summary>
    public bool ByteOffsetSpecified { get; set; }

    public bool Changeable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether Changeable is specified
    /// </summary>
    public bool ChangeableSpecified { get; set; }

    /// <summary>
    /// Gets or sets <see cref="ProfinetDataType"/> DataType
    /// </summary>
    public ProfinetDataType DataType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether DataType is specified
    /// </summary>
    public bool DataTypeSpecified { get; set; }

    /// <summary>
    /// Holds a string until ReadXml finishes, and after that the value returned by
    /// GsdmlExtensions.Parse for DataType.
    /// </summary>
    public object DefaultValue { get; set; }

    /// <summary>
    /// Gets or sets <see cref="System.String"/> ID
    /// </summary>
    public string ID { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether ID is specified
    /// </summary>
    public bool IDSpecified { get; set; }

    /// <summary>
    /// Gets or sets <see cref="System.UInt16"/> Length
    /// </summary>
    public ushort Length { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether Length is specified
    /// </summary>
    public bool LengthSpecified { get; set; }

    /// <summary>
    /// Gets or sets <see cref="System.String"/> TextId
    /// </summary>
    public string TextId { get; set; }

    /// <summary>
    /// Gets or sets <see cref="System.String"/> ValueItemTarget
    /// </summary>
    public string ValueItemTarget { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the reference is visible
    /// </summary>
    public bool Visible { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether Visible is specified
    /// </summary>
    public bool VisibleSpecified { get; set; }

    #endregion

  }
}
