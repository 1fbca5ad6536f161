using System;
using System.Xml.XPath;
using BelneVel.Dtms.Common.Xml;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    internal class ParserHelper
    {
        /// <summary>
        /// Parses the string to number; numbers with a "0x" or "#x" prefix are read as hexadecimal, all others as decimal
        /// </summary>
        /// <param name="numberString">The number string.</param>
        /// <returns>returns 0 if error by parsing</returns>
        internal static uint TryParseDecimalNumber(string numberString)
        {
            // Null and unparsable input both yield 0, so 0 cannot be told apart from a parse
            // error.
            if (numberString == null) return 0;

            var lowerCaseNumberString = numberString.ToLowerInvariant();

            uint parsedNumber;
            // Lowercasing makes "0X1F" and "#X1F" hexadecimal too, e.g. "0x1F" gives 31.
            if (lowerCaseNumberString.StartsWith("0x") || lowerCaseNumberString.StartsWith("#x"))
            {
                //Hex
                UInt32.TryParse(lowerCaseNumberString.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out parsedNumber);
                return parsedNumber;
            }

            // Decimal parsing uses the current culture and the original string; "-1" or values
            // above 4294967295 fail and give 0.
            UInt32.TryParse(numberString, out parsedNumber);
            return parsedNumber;
        }
    }
}
