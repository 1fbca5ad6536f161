/*
 * Helpers for GSDML data: they look up localized texts by id, pick the best culture-specific
 * resource set, parse attribute strings into CLR values by PROFINET data type, and convert between
 * numbers and "0x"-prefixed hex text, including comma-separated byte lists. Culture lookup is
 * layered: GetTextsByCultureInfo builds a culture-keyed dictionary, the single-culture
 * SelectCulture walks a culture's parent chain, and the IDtmBase overload tries a fixed sequence
 * of cultures before a fallback. ToHex on a byte array produces text such as "0x1F,0x02", which
 * ByteArrayFromHex reads back. No method keeps state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Types;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public static class GsdmlExtensions
    {
        /// <summary>
        /// Compares ids exactly and returns the value of the first match in enumeration order; null
        /// when nothing matches.
        /// </summary>
        public static string Get(this IEnumerable<IText> texts, string id)
        {
            return texts.Where(candiate => candiate.TextId == id).Select(candiate => candiate.Value).FirstOrDefault();
        }

        /// <summary>
        /// Maps each language's xml:lang to a CultureInfo, then makes sure neutral English ("en",
        /// LCID 9) has an entry.
        /// </summary>
        public static Dictionary<CultureInfo, IEnumerable<IText>> GetTextsByCultureInfo(this IExternalTextList list)
        {
            var textsByCulture = new Dictionary<CultureInfo, IEnumerable<IText>>();

            foreach (var language in list.Languages)
            {
                // An unknown language name makes the CultureInfo constructor throw
                // CultureNotFoundException, and a repeated culture makes Dictionary.Add throw;
                // both are ArgumentExceptions and are skipped. So invalid languages are dropped
                // and the first entry for a culture wins.
                try
                {
                    textsByCulture.Add(new CultureInfo(language.XmlLanguage), language.Texts);
                }
                catch (ArgumentException)
                { }
            }

            // An explicit "en" language keeps its own texts. Only when none was mapped do the
            // primary language's texts become the English entry.
            var englishCultureInfo = new CultureInfo(9);
            if (!textsByCulture.ContainsKey(englishCultureInfo))
            {
                textsByCulture.Add(englishCultureInfo, list.PrimaryLanguage.Texts);
            }

            return textsByCulture;
        }

        /// <summary>
        /// A null value returns null before any type is checked. Malformed text throws
        /// FormatException and out-of-range numbers throw OverflowException from the framework
        /// parsers.
        /// </summary>
        public static object Parse(this ProfinetDataType dataType, string value)
        {
            if (value == null)
            {
                return null;
            }

            switch (dataType)
            {
                case ProfinetDataType.Bit:
                case ProfinetDataType.Boolean:
                    // Besides bool.Parse's case-insensitive "true"/"false", Bit and Boolean accept
                    // "0" and "1".
                    switch (value)
                    {
                        case "0": return false;
                        case "1": return true;
                        default: return bool.Parse(value);
                    }
                case ProfinetDataType.Integer8:
                    // Integer parses pass no format provider, so they follow the current culture.
                    // Float32 and Float64 below use the invariant culture, so "1.5" parses
                    // everywhere.
                    return sbyte.Parse(value);
                case ProfinetDataType.Unsigned8:
                    return byte.Parse(value);
                // BitArea is read as an unsigned 32-bit value, the same as Unsigned32.
                case ProfinetDataType.BitArea:
                    return uint.Parse(value);
                case ProfinetDataType.Integer16:
                    return short.Parse(value);
                case ProfinetDataType.Integer32:
                    return int.Parse(value);
                case ProfinetDataType.Integer64:
                    return long.Parse(value);
                case ProfinetDataType.Unsigned16:
                    return ushort.Parse(value);
                case ProfinetDataType.R2:
                    return Types.TimeConstants.R2.Parse(value);
                case ProfinetDataType.T2:
                    return Types.TimeConstants.T2.Parse(value);
                case ProfinetDataType.D2:
                    return Types.TimeConstants.D2.Parse(value);
                case ProfinetDataType.T4:
                    return Types.TimeConstants.T4.Parse(value);
                case ProfinetDataType.E2:
                    return Types.LinearFixedPoints.E2.Parse(value);
                case ProfinetDataType.C4:
                    return Types.LinearFixedPoints.C4.Parse(value);
                case ProfinetDataType.Unipolar2_16:
                    return Types.LinearFixedPoints.Unipolar216.Parse(value);
                case ProfinetDataType.Unsigned32:
                    return uint.Parse(value);
                case ProfinetDataType.Unsigned64:
                    return ulong.Parse(value);
                case ProfinetDataType.Float32:
                    return float.Parse(value, CultureInfo.InvariantCulture);
                case ProfinetDataType.X2:
                    return Types.NormalizedVariables.X2.Parse(value);
                case ProfinetDataType.X4:
                    return Types.NormalizedVariables.X4.Parse(value);
                case ProfinetDataType.Float64:
                    return double.Parse(value, CultureInfo.InvariantCulture);
                case ProfinetDataType.N2:
                    return Types.NormalizedVariables.N2.Parse(value);
                case ProfinetDataType.N4:
                    return Types.NormalizedVariables.N4.Parse(value);
                // These types are not converted, and the raw attribute string is returned as is.
                case ProfinetDataType.VisibleString:
                case ProfinetDataType.OctetString:
                case ProfinetDataType.TimeOfDayWithDateIndication:
                case ProfinetDataType.UnicodeString8:
                case ProfinetDataType.STRING_61131:
                case ProfinetDataType.WSTRING_61131:
                case ProfinetDataType.Date:
                case ProfinetDataType.TimeOfDayWithoutDateIndication:
                case ProfinetDataType.TimeDifferenceWithDateIndication:
                case ProfinetDataType.TimeDifferenceWithoutDateIndication:
                case ProfinetDataType.NetworkTime:
                case ProfinetDataType.NetworkTimeDifference:
                case ProfinetDataType.TimeStampDifferenceShort:
                case ProfinetDataType.TimeStamp:
                case ProfinetDataType.TimeStampDifference:
                case ProfinetDataType.Float32PlusUnsigned8:
                case ProfinetDataType.Unsigned8PlusUnsigned8:
                case ProfinetDataType.OctetString2PlusUnsigned8:
                case ProfinetDataType.Unsigned16_S: case ProfinetDataType.Integer16_S:
                case ProfinetDataType.Unsigned8_S: case ProfinetDataType.OctetString_S:
                case ProfinetDataType.V2: case ProfinetDataType.L2:
                    return value;

                // Any enum value not listed above is passed, with the raw value, to
                // SerializerHelper.Unexpected.
                default: return SerializerHelper.Unexpected<object>(null, value);
            }
        }

        /// <summary>
        /// Only the listed date/time, combined, "_S" and V2/L2 types return false. Every other
        /// value returns true, including the plain string types and OctetString_S, which Parse also
        /// keeps as raw strings.
        /// </summary>
        public static bool IsSupportedProfinetDataType(this ProfinetDataType profinetDataType)
        {
            switch (profinetDataType)
            {
                case ProfinetDataType.TimeOfDayWithDateIndication: case ProfinetDataType.Date:
                case ProfinetDataType.TimeOfDayWithoutDateIndication:
                case ProfinetDataType.TimeDifferenceWithDateIndication: case ProfinetDataType.TimeDifferenceWithoutDateIndication:
                case ProfinetDataType.NetworkTime: case ProfinetDataType.NetworkTimeDifference:
                case ProfinetDataType.TimeStampDifferenceShort: case ProfinetDataType.TimeStamp: case ProfinetDataType.TimeStampDifference:
                case ProfinetDataType.Float32PlusUnsigned8: case ProfinetDataType.Unsigned8PlusUnsigned8:
                case ProfinetDataType.OctetString2PlusUnsigned8:
                case ProfinetDataType.Unsigned16_S: case ProfinetDataType.Integer16_S: case ProfinetDataType.Unsigned8_S:
                case ProfinetDataType.V2: case ProfinetDataType.L2:
                    return false;

                default: return true;
            }
        }

        /// <summary>
        /// Tries an exact key first, then recurses through Parent. The invariant culture is its own
        /// parent, so the walk ends there. Example: "de-AT" checks "de-AT", then "de", then
        /// invariant, and returns null if none is present. Requires non-null resources and culture.
        /// </summary>
        public static T SelectCulture<T>(this IDictionary<CultureInfo, T> resources, CultureInfo culture) where T : class
        {
            if (resources.ContainsKey(culture))
            {
                return resources[culture];
            }

            if (!Equals(culture.Parent, culture))
            {
                return SelectCulture(resources, culture.Parent);
            }
            return null;
        }

        /// <summary>
        /// The DTM's culture is skipped when dtm is null. Each candidate walks its parent chain, so
        /// a current UI culture of "fr-CA" can match "fr". Every walk also checks the invariant
        /// culture, so a dictionary with an invariant key is satisfied by the first candidate
        /// tried. The fallback is returned only when all candidates yield null.
        /// </summary>
        public static T SelectCulture<T>(this Base.Base.IDtmBase dtm, IDictionary<CultureInfo, T> resources, T fallback) where T : class
        {
            var content = (dtm != null ? resources.SelectCulture(dtm.CurrentCulture) : null)
                        ?? resources.SelectCulture(CultureInfo.InstalledUICulture)
                        ?? resources.SelectCulture(CultureInfo.CurrentUICulture)
                        ?? resources.SelectCulture(CultureInfo.CurrentCulture)
                        ?? resources.SelectCulture(new CultureInfo(9))
                        ?? resources.SelectCulture(new CultureInfo(1033))
                        ?? resources.SelectCulture(CultureInfo.InvariantCulture)
                        ?? fallback;
            return content;
        }

        /// <summary>
        /// A null texts sequence, or an id with no matching entry, returns the id itself, so
        /// callers always get displayable text. With duplicate ids, the first one wins.
        /// </summary>
        public static string Translate(this ITextReference reference, IEnumerable<Text> texts)
        {
            string id = reference.TextId;
            if (texts == null)
            {
                return id;
            }

            foreach (Text text in texts)
            {
                if (text.TextId == id)
                {
                    return text.Value;
                }
            }
            return id;
        }
        
        /// <summary>
        /// Lookup order is the translated list, then the fallback texts via Get, then the resource
        /// id itself. Example: "T_Name", absent from both, comes back as "T_Name". A null resource
        /// returns null, and fallback must not be null because Get enumerates it.
        /// </summary>
        public static string TranslateGsdmlText(this SortedList<string, string> translatedTexts, string gsdmlResource, IEnumerable<IText> fallback)
        {
            if (gsdmlResource == null)
            {
                return null;
            }

            string value;
            if (translatedTexts.TryGetValue(gsdmlResource, out value))
            {
                return value;
            }

            return fallback.Get(gsdmlResource) ?? gsdmlResource;
        }

        /// <summary>
        /// Parts are not trimmed, so "0x01, 0x02" fails on " 0x02". An empty string yields one
        /// empty part and throws FormatException.
        /// </summary>
        internal static byte[] ByteArrayFromHex(this string value)
        {
            string[] parts = value.Split(',');
            int length = parts.Length;
            byte[] result = new byte[length];
            for (int i = 0; i < length; ++i)
            {
                result[i] = parts[i].ByteFromHex();
            }
            return result;
        }

        /// <summary>
        /// Requires a lowercase "0x" prefix, so "0X1F" is rejected, though hex digits may be either
        /// case. "0x100" overflows a byte and throws OverflowException.
        /// </summary>
        internal static byte ByteFromHex(this string value)
        {
            if (!value.StartsWith("0x"))
            {
                throw new FormatException();
            }
            return byte.Parse(value.Substring(2), NumberStyles.HexNumber);
        }

        /// <summary>
        /// The padding width equals the type's hex digit count, e.g. ushort 10 becomes "0x000A".
        /// </summary>
        internal static string ToHex(this ushort number)
        {
            return ToHex(number, 4);
        }

        internal static string ToHex(this byte number)
        {
            return ToHex(number, 2);
        }

        internal static string ToHex(this uint number)
        {
            return ToHex(number, 8);
        }

        /// <summary>
        /// Bytes are written as two-digit uppercase items joined by commas with no spaces. An empty
        /// array gives an empty string.
        /// </summary>
        internal static string ToHex(this byte[] number)
        {
            var result = new StringBuilder();
            int length = number.Length;
            for (int i = 0; i < length; ++i)
            {
                if (i != 0)
                {
                    result.Append(",");
                }
                result.Append(number[i].ToHex());
            }
            return result.ToString();
        }

        /// <summary>
        /// Formats as uppercase hex, left-pads with zeros up to digits, then adds "0x". Longer
        /// values are not truncated. Example: 26 with 4 digits gives "1A", padded to "001A", then
        /// "0x001A". The callers pass only unsigned values, so no sign appears.
        /// </summary>
        internal static string ToHex(long value, int digits)
        {
            var result = new StringBuilder(value.ToString("X", CultureInfo.InstalledUICulture));
            for (int i = digits - result.Length; i > 0; --i)
            {
                result.Insert(0, '0');
            }
            result.Insert(0, "0x");
            return result.ToString();
        }

        /// <summary>
        /// Throws FormatException without the lowercase "0x" prefix, and OverflowException above
        /// 0xFFFFFFFF.
        /// </summary>
        internal static uint UintFromHex(this string value)
        {
            if (!value.StartsWith("0x"))
            {
                throw new FormatException();
            }
            return uint.Parse(value.Substring(2), NumberStyles.HexNumber);
        }

        /// <summary>
        /// Never throws on bad text. Null or empty input, a missing prefix, non-hex digits such as
        /// "0x1G", or an overflow all return fallback.
        /// </summary>
        internal static uint UintFromHex(this string value, uint fallback)
        {
            if (string.IsNullOrEmpty(value))
            {
                return fallback;
            }
            if (!value.StartsWith("0x"))
            {
 	            return fallback;
            }

            uint result;
            if (!uint.TryParse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result))
            {
                return fallback;
            }
            return result;
        }

        /// <summary>
        /// Same prefix rule as UintFromHex, limited to 16 bits, so "0x10000" throws
        /// OverflowException.
        /// </summary>
        internal static ushort UshortFromHex(this string value)
        {
            if (!value.StartsWith("0x"))
            {
                throw new FormatException();
            }
            return ushort.Parse(value.Substring(2), NumberStyles.HexNumber);
        }

        /// <summary>
        /// A null range writes no attribute. Otherwise the value is the range's own ToString text.
        /// </summary>
        internal static void WriteAttribute<T>(this XmlWriter writer, string localName, Range<T> range) where T : IConvertible, IComparable<T>
        {
            if (range != null)
            {
                SerializerHelper.WriteAttribute(writer, localName, range.ToString());
            }
        }

        /// <summary>
        /// When condition is false nothing is written, even for a non-null range.
        /// </summary>
        internal static void WriteAttribute<T>(this XmlWriter writer, bool condition, string localName, Range<T> range) where T : IConvertible, IComparable<T>
        {
            if (condition)
            {
                writer.WriteAttribute(localName, range);
            }
        }
    }
}
