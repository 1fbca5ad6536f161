/*
 * Parses the Modules element, which holds a read-only flag and a list of parameter categories, and
 * the ParameterCategory items of that list. Modules.ReadXml reads the flag from its attributes. It
 * passes the ParameterCategories child to SerializerHelper.ReadArray with ParameterCategoryElement
 * as the item type.
 */
using System;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.EtherCat;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    internal class Modules : IXmlReadable, IReadOnlyElement
    {
        #region IXmlReadable Members

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Modules");
            bool isEmptyElement = reader.IsEmptyElement;
            // The read-only flag is taken from the first attribute that is not a namespace declaration, whatever its name.
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                if (reader.Prefix != "xmlns" && reader.Name != "xmlns")
                {
                    // The value is trimmed and parsed as a bool. If that fails, only the text 1
                    // counts as true. Example: " 1 " and "True" give true, while "0" or "yes" give
                    // false.
                    string value = reader.Value.Trim();
                    bool readOnly;
                    ReadOnly = bool.TryParse(value, out readOnly) ? readOnly : value == "1";
                    break;
                }
            }
            // The count includes namespace declarations. The report is made while the reader is on
            // the flag attribute, or on the last attribute visited.
            if (reader.AttributeCount > 1)
            {
                SerializerHelper.UnexpectedAttribute(reader);
            }
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        break;
                    }

                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            // Only ParameterCategories is accepted; a second such element replaces
                            // the earlier array.
                            if (reader.LocalName == "ParameterCategories")
                            {
                                ParameterCategories = SerializerHelper.ReadArray<ParameterCategoryElement>(reader, "ParameterCategory", null);
                            }
                            else
                            {
                                SerializerHelper.UnexpectedNodeType(reader);
                            }
                            break;
                        case System.Xml.XmlNodeType.Comment:
                        case System.Xml.XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        #endregion

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Null until a ParameterCategories child is read.
        /// </summary>
        internal ParameterCategoryElement[] ParameterCategories { get; set; }
    }

    internal class ParameterCategoryElement : IXmlReadable
    {
        #region IXmlReadable Members

        /// <summary>
        /// Reads attributes only and does not step into the element's content. The reader is left
        /// on the last attribute, or on the element if it has none. Any attribute other than the
        /// four below is reported, namespace declarations included.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ParameterCategory");
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "Index":
                        // Index and ProductCode are converted from the raw attribute text by
                        // ParserHelper.TryParseDecimalNumber; Hidden goes through
                        // SerializerHelper.ReadContentAsBool.
                        Index = ParserHelper.TryParseDecimalNumber(reader.Value);
                        break;
                    case "ProductCode":
                        ProductCode = ParserHelper.TryParseDecimalNumber(reader.Value);
                        break;
                    case "Description":
                        Description = reader.ReadContentAsString();
                        break;
                    case "Hidden":
                        Hidden = SerializerHelper.ReadContentAsBool(reader);
                        break;
                    default:
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Attributes that are left out keep their defaults: false, 0 and null.
        /// </summary>
        internal bool Hidden { get; set; }

        internal uint Index { get; set; }

        internal string Description { get; set; }

        internal uint ProductCode { get; set; }
    }
}
