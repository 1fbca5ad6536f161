using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BelneVel.Dtms.Common.Helpers
{
    /// <summary>
    /// Why regular expression? see https://www.safaribooksonline.com/library/view/regular-expressions-cookbook/9781449327453/ch09s16.html
    /// </summary>
    public class IpAddressRegex : Regex
    {
        public IpAddressRegex(Boolean allowEmtpyString, params string[] ipAddresses)
            : base(CreatePattern(allowEmtpyString, ipAddresses))
        {
        }

        public IpAddressRegex(params string[] ipAddresses)
            : this(false, ipAddresses)
        {
        }

        private static string CreatePattern(Boolean allowEmptyString, string[] ipAddresses)
        {
            StringBuilder sb = new StringBuilder();
            if (allowEmptyString)
                sb.Append(@"^$|(");
            // With no addresses the pattern becomes ^()$, which matches only the empty string.
            sb.Append(@"^(");

            foreach (var ipAddress in ipAddresses)
            {
                // Each entry must have at least four dot-separated parts, or indexing throws;
                // extra parts are ignored. Segments are inserted unescaped.
                string[] segments = ipAddress.Split('.');
                sb.AppendFormat(CultureInfo.InvariantCulture, @"(0*{0}\.0*{1}\.0*{2}\.0*{3})|", RemoveZeros(segments[0]), RemoveZeros(segments[1]), RemoveZeros(segments[2]), RemoveZeros(segments[3]));
            }
            if (ipAddresses.Length > 0)
                sb.Length--; // remove last |
            if (allowEmptyString)
                sb.Append(")");
            sb.Append(")$");
            return sb.ToString();
        }

        /// <summary>
        /// Removes all zeros at the begining of the input string
        /// </summary>
        /// <param name="input">The input string</param>
        /// <returns>The resulting string with zeros at the begining replaced by a single zero</returns>
        private static string RemoveZeros(string input)
        {
            // A segment of only zeros, such as "000", becomes "0" instead of empty, so the pattern
            // still requires a digit.
            return Regex.Replace(input, @"^0+", @"0");
        }
    }
}
