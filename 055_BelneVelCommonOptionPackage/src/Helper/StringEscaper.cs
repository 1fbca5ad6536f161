namespace BelneVel.Common.OptionPackage.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Replaces characters that cannot appear in a file name with XML numeric character references.
    /// </summary>
    public static class StringEscaper
    {
        public static string EscapeSpecialChars(string inputString)
        {
            var ascii = new ASCIIEncoding();

            List<string> specialChars = new List<string>();
            specialChars.Add("?");
            specialChars.Add("*");
            specialChars.Add("/");
            specialChars.Add(":");

            foreach (var specialChar in specialChars)
            {
                // Each character is single-byte ASCII, so the first byte is its code point, for
                // example "?" becomes "&#63;".
                string replaceValue = string.Format(@"&#{0};", ascii.GetBytes(specialChar).FirstOrDefault());
                // Existing "&" characters are not escaped, so an input that already holds "&#63;"
                // cannot be told apart from an escaped "?".
                inputString = inputString.Replace(specialChar, replaceValue);
            }

            return inputString;
        }
    }
}
