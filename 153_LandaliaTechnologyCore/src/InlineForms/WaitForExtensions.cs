/*
 * String helpers for stored inline form parameters: reversible escaping of '=' and ';',
 * invariant-culture parsing into int, double, bool or string, and CRLF-tolerant line splitting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace Landalia.TechnologyCore.InlineForms
{
    public static class WaitForExtensions
    {
        /// <summary>
        /// Undoes EncodeParameter in reverse order: tokens first, then HTML entities. Example:
        /// x&amp;amp&amp;sc/y becomes x&amp;amp;y, then x&amp;y.
        /// </summary>
        public static string DecodeParameter(this string value)
        {
            value = value.Replace("&eq/", "=").Replace("&sc/", ";");
            return WebUtility.HtmlDecode(value);
        }

        public static string EncodeParameter(this string value)
        {
            // HTML encoding runs first, so a literal &eq/ in the input becomes &amp;eq/ and is not
            // read as a token on decode.
            value = WebUtility.HtmlEncode(value);
            return value.Replace("=", "&eq/").Replace(";", "&sc/");
        }
        
        public static T ConvertTo<T>(this string value)
        {
            return (T) value.ConvertTo(typeof(T));
        }
        
        public static object ConvertTo(this string value, Type type)
        {
            if (type == typeof(int))
            {
                return int.Parse(value, CultureInfo.InvariantCulture);
            }

            if (type == typeof(double))
            {
                return double.Parse(value, CultureInfo.InvariantCulture);
            }

            if (type == typeof(bool))
            {
                return Convert.ToBoolean(value);
            }

            if (type == typeof(string))
            {
                return value.Trim();
            }

            throw new InvalidOperationException("Type not applicable.");
        }

        public static IEnumerable<string> SplitLines(this string lines)
        {
            // Splits on '\n' only and trims '\r' from both ends of each line, so a\r\nb gives a
            // and b; an empty string gives one empty line.
            return Array.ConvertAll<string, string>(
                lines.Split(
                    new[] {'\n'},
                    StringSplitOptions.None
                ), 
                l => l.Trim('\r')
            );
        }
    }
}
