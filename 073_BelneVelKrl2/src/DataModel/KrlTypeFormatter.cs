using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Formats .NET values as KRL literal text; the order of the checks decides which format wins.
    /// </summary>
    public class KrlTypeFormatter
    {
        /// <summary>Formats the given object as KRL value.</summary>
        /// <param name="value">Value that should be formatted.</param>
        public static string ToFormattedString(object value) => ToFormattedString(value, false);

        /// <summary>Formats the given object as KRL value.</summary>
        /// <param name="value">Value that should be formatted.</param>
        /// <param name="includeTypeName">Whether the type name should be included in the format.</param>
        public static string ToFormattedString(object value, bool includeTypeName)
        {
            if (value == null)
                return null;

            // only need to map specific cases here
            if (value.GetType().IsEnum)
                return string.Concat("#", value.ToString().ToUpperInvariant());

            // convert doubles to a readable format
            if (value is double doubleValue)
                return DoubleToString(doubleValue);

            // An empty string is written as a single space, so the literal is never two bare
            // quotes.
            if (value is string stringValue)
                return string.Concat("\"", stringValue == string.Empty ? " " : stringValue, "\"");

            if (value is char charValue)
                return FormattableString.Invariant($"\"{charValue}\"");

            if (value is KrlEnum enumValue)
                return string.Concat("#", enumValue.Value.ToUpperInvariant());

            if (value is IKrlStruct structValue)
                return structValue.Format(includeTypeName);

            // Array elements are joined by spaces, so a two-dimensional array is flattened in row
            // order.
            if (value is Array arrayValue)
                return string.Join(" ", FormatElements(arrayValue, includeTypeName));

            // Non-convertible values fall back to ToString, which may not be valid KRL.
            if (!(value is IConvertible convertableValue))
                return value.ToString();

            // If we are not interested in doubles, but integral values, we can return them in their integer representation as well..
            return convertableValue.ToString(CultureInfo.InvariantCulture);
        }

        internal static T ToFormattedString<T>(object value, bool includeTypeName)
        {
            // Only usable when T is string or object; other type arguments throw an
            // InvalidCastException.
            return (T)(object)ToFormattedString(value, includeTypeName);
        }

        private static IEnumerable<string> FormatElements(Array array, bool includeTypeName)
        {
            foreach (object element in array)
            {
                yield return ToFormattedString(element, includeTypeName);
            }
        }

        private static string DoubleToString(double doubleValue)
        {
            // alle komischen Sonderfälle (e, E)
            string readableValue = doubleValue.ToString(CultureInfo.InvariantCulture);
            // Values in exponent form, such as 1E-07, are returned unchanged because the fixed
            // format would drop them.
            if (readableValue.Contains("E"))
            {
                return readableValue;
            }

            // Shorten the value to round after six digits
            readableValue = doubleValue.ToString("0.######", CultureInfo.InvariantCulture);

            // ensure the number contains a dot
            if (!readableValue.Contains('.'))
            {
                return readableValue += ".0";
            }

            return readableValue;
        }
    }
}
