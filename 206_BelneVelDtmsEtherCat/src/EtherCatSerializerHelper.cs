/*
 * Extension methods that read and write EtherCAT-style numbers in XML, where a value is either
 * hexadecimal with a "#x" prefix or plain decimal. The read methods take text from an XmlReader
 * and pass it to ParseByte, ParseUShort or ParseUInt. The write methods always emit the lowercase
 * "#x" hex form through SerializerHelper.
 */
using BelneVel.Dtms.Common;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Markup;
using System.Xml;

namespace BelneVel.Dtms.EtherCat
{
    /// <summary>
    /// Internal helper for Serializer
    /// </summary>
    internal static class EtherCatSerializerHelper
    {
        /// <summary>
        /// Read the tag content as EtherCat byte
        /// </summary>
        /// <param name="reader">The XmlReader parser</param>
        /// <returns>byte value from reader</returns>
        internal static byte ReadContentAsEtherCatByte(this XmlReader reader)
        {
            // Reads the current node's Value without calling a Read method, so unlike the other
            // readers here it does not move the reader forward.
            return EtherCatSerializerHelper.ParseByte(reader.Value);
        }

        internal static ushort ReadContentAsEtherCatUShort(this XmlReader reader)
        {
            // ReadContentAsString consumes the text content and moves the reader past it.
            return EtherCatSerializerHelper.ParseUShort(reader.ReadContentAsString());
        }

        internal static uint ReadContentAsEtherCatUInt(this XmlReader reader)
        {
            return EtherCatSerializerHelper.ParseUInt(reader.ReadContentAsString());
        }

        internal static byte ReadElementContentAsEtherCatByte(this XmlReader reader)
        {
            // ReadElementContentAsString reads the whole element and leaves the reader on the node
            // after it.
            return EtherCatSerializerHelper.ParseByte(reader.ReadElementContentAsString());
        }

        internal static uint ReadElementContentAsEtherCatUInt(this XmlReader reader)
        {
            return EtherCatSerializerHelper.ParseUInt(reader.ReadElementContentAsString());
        }

        internal static ushort ReadElementContentAsEtherCatUShort(this XmlReader reader)
        {
            return EtherCatSerializerHelper.ParseUShort(reader.ReadElementContentAsString());
        }

        internal static void WriteEtherCatElement(this XmlWriter writer, string localName, uint value)
        {
            // Example: 255 formats as "#xFF" and is lowercased to "#xff", which ParseUInt reads
            // back as 255.
            SerializerHelper.WriteElement(writer, localName, string.Format(CultureInfo.InvariantCulture, "#x{0:X}", value).ToLowerInvariant());
        }

        internal static void WriteEtherCatAttribute(this XmlWriter writer, string localName, uint value)
        {
            SerializerHelper.WriteAttribute(writer, localName, string.Format(CultureInfo.InvariantCulture, "#x{0:X}", value).ToLowerInvariant());
        }

        internal static uint ParseUInt(string value)
        {
            if (value.StartsWith("#x"))
            {
                // Example: "#x1A" loses its prefix and "1A" is parsed as hex, giving 26. The
                // prefix check is case-sensitive, so "#X1A" goes to the decimal branch and throws
                // FormatException.
                return uint.Parse(value.Substring(2), NumberStyles.HexNumber);
            }
            else
            {
                // Text without the prefix is parsed as decimal under the current culture.
                return uint.Parse(value);
            }
        }

        internal static ushort ParseUShort(string value)
        {

            if (value.StartsWith("#x"))
            {
                return ushort.Parse(value.Substring(2), NumberStyles.HexNumber);
            }
            else
            {
                return ushort.Parse(value);
            }
        }


        internal static byte ParseByte(string value)
        {
            if (value.StartsWith("#x"))
            {
                // Values beyond the type's range, such as "#x100" for a byte, throw
                // OverflowException.
                return byte.Parse(value.Substring(2), NumberStyles.HexNumber);
            }
            else
            {
                return byte.Parse(value);
            }
        }
    }
}
