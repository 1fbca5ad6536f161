/*
 * Reads a GSDML DataItem element: the data type, length, bit usage and required text reference
 * from its attributes, and any BitDataItem children into BitDataItems. ReadXml resets DataType,
 * walks the attributes and requires TextId. It then collects BitDataItem children in document
 * order into a list that becomes the BitDataItems array. The value properties are value types, so
 * each Specified flag records whether the matching attribute was present.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Xml;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

#endregion

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class DataItem : ITextReference, IDataItem
    {
        public string TextId { get; set; }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DataItem", Constants.ProfinetNamespace);
            var isEmptyElement = reader.IsEmptyElement;
            // Reset so a missing DataType attribute leaves Unknown rather than a value from an
            // earlier read; Unknown is also the default passed to ParseEnum for the attribute
            // text.
            DataType = ProfinetDataType.Unknown;
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "DataType":
                        DataType = EnumHelper.ParseEnum(string.Intern(reader.ReadContentAsString()), ProfinetDataType.Unknown);
                        DataTypeSpecified = true;
                        continue;
                    case "Length":
                        Length = SerializerHelper.ReadContentAsUShort(reader);
                        LengthSpecified = true;
                        continue;
                    case "UseAsBits":
                        // ReadContentAsBoolean accepts the XML Schema boolean forms true, false, 1
                        // and 0.
                        UseAsBits = reader.ReadContentAsBoolean();
                        UseAsBitsSpecified = true;
                        continue;
                    case "TextId":
                        TextId = string.Intern(reader.ReadContentAsString());
                        continue;
                    default: break;
                }

                if (string.Intern(reader.Prefix) != "xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            // TextId is mandatory; the check comes after the attribute walk, so attribute order
            // does not matter.
            SerializerHelper.ExpectIf(reader, TextId == null, XmlNodeType.Attribute, "TextId");
            // Created even for a self-closing element, so BitDataItems ends up as an empty array,
            // not null, when there are no children.
            var xBitDataItem = new List<BitDataItem>();
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            break;
                        case XmlNodeType.Element:
                            // Only BitDataItem children are accepted; each is read by a new
                            // BitDataItem and appended, which keeps document order.
                            if (string.Intern(reader.LocalName) == "BitDataItem")
                            {
                                var newBitDataItem = new BitDataItem();
                                newBitDataItem.ReadXml(reader);
                                xBitDataItem.Add(newBitDataItem);
                            }
                            else
                            {
                                SerializerHelper.UnexpectedElement(reader);
                            }

                            continue;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;
                    }

                    break;
                }
            }

            var xBitDataItemAsArray = xBitDataItem.ToArray();
            // The array's runtime type is BitDataItem[]. Because of array covariance, storing
            // another IBitDataItem implementation into it later would throw
            // ArrayTypeMismatchException.
            BitDataItems = xBitDataItemAsArray;
        }

        public IBitDataItem[] BitDataItems { get; set; }
        public ProfinetDataType DataType { get; set; }
        public bool DataTypeSpecified { get; set; }
        public ushort Length { get; set; }
        public bool LengthSpecified { get; set; }
        public bool UseAsBits { get; set; }
        public bool UseAsBitsSpecified { get; set; }
    }
}
