/*
 * Reads a GSDML Const element, which carries an optional byte offset and required data given as
 * hexadecimal text and stored as a byte array. Beyond these two, only namespace declarations are
 * accepted as attributes. No child elements are accepted: every child element is passed to
 * SerializerHelper.UnexpectedElement.
 */
#region Using Directives

using System;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;

#endregion

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class Constant : IConstant
    {
        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "Const", Constants.ProfinetNamespace);
            var isEmptyElement = reader.IsEmptyElement;
            // Cleared first so the Data check below sees null when the attribute is missing, even
            // if this instance was read before.
            this.Data = null;
            for (var i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "xmlns":
                        continue;
                    case "ByteOffset":
                        // ByteOffsetSpecified marks presence, since an offset of 0 is itself a
                        // valid value.
                        ByteOffset = SerializerHelper.ReadContentAsUInt(reader);
                        ByteOffsetSpecified = true;
                        continue;
                    case "Data":
                        // The hex text is interned, then converted by ByteArrayFromHex; a missing
                        // attribute leaves Data null.
                        Data = string.Intern(reader.ReadContentAsString()).ByteArrayFromHex();
                        continue;
                    default: break;
                }

                if (reader.Prefix != "xmlns")
                {
                    SerializerHelper.UnexpectedAttribute(reader);
                }
            }

            // Data is mandatory; the check runs after the attribute walk, so attribute order does
            // not matter.
            SerializerHelper.ExpectIf(reader, Data == null, XmlNodeType.Attribute, "Data");
            if (!isEmptyElement)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                            break;
                        case XmlNodeType.Element:
                            // With only a default case, any child element is reported as
                            // unexpected.
                            switch (reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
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
        }

        public uint ByteOffset { get; set; }
        public bool ByteOffsetSpecified { get; set; }
        public byte[] Data { get; set; }
    }
}
