using JetBrains.Annotations;
using BelneVel.CoreUtil.ExceptionHandling;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.ProjectGenerator.Parser
{
    /// <summary>
    /// Parser of csv BSI file (C5) and storing its content to <see cref="BsiParameter" />.
    /// </summary>
    public class BsiC5Parser : BsiParserBase
    {
        /// <summary>
        /// A header line needs two non-empty fields, followed by up to three optional fields (the
        /// last one a description, as the robot mechanics line has) and any number of trailing
        /// semicolons. Matching ignores case.
        /// </summary>
        private static readonly Regex HeaderBsiLine = new Regex(
            @"^
                                                         (?<Prefix1>[^;]+);  
                                                         (?<Name>[^;]+);  
                                                         (?:(?<MinorId>[^;]+);)?
                                                         (?:(?<Value>[^;]+);)?
                                                         (?:(?<Description>[^;]+);)?
                                                         ;*  $",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        /// <summary>
        /// The item line layout is the same as the cabinet item line of the cabinet parser.
        /// </summary>
        private static readonly Regex ValidBsiLine = new Regex(
            @"^
                                                         (?<Prefix1>[A-Z]+)_
                                                         (?<Prefix2>[^_]+)_
                                                         (?<MajorId>[\d]{4});
                                                         (?<Description>[^;]+);
                                                         (?<MinorId>\d{3});
                                                         (?<ArticleNumber>[\d]*[\s]?)
                                                         (?<DescriptionValue>[^;]+)
                                                         .*$",
            RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Read string and looking if it matches the one line pattern of the KRC5 bsi format
        /// </summary>
        /// <param name="line">One Line in the BSI File</param>
        /// <returns>Return one item of BSI file.</returns>
        public override PartsListItem ParseComponentLine(string line)
        {
            PartsListItem result = null;
            Match match = ValidBsiLine.Match(line);
            if (match.Success)
            {
                // The minor id is parsed as a number, so "003" becomes 3 and "000" becomes 0. For
                // example, major "0012" gives Id "0012.3".
                var minorId = int.Parse(match.Groups["MinorId"].Value);
                result = new PartsListItem
                {
                    Id = string.Format("{0}.{1}", match.Groups["MajorId"].Value, minorId),
                    ArticleNumber = match.Groups["ArticleNumber"].Value.Trim(),
                    Description = match.Groups["Description"].Value + ": "
                        + match.Groups["DescriptionValue"].Value
                };
            }

            return result;
        }

        /// <summary>
        /// Process the header of BSI file and writes their values into a BsiParameter instance
        /// </summary>
        /// <param name="result">The Parameter, which is filled during processing a assembly inspector file. Should be initialized.</param>
        /// <param name="line">One Line in the BSI File</param>
        /// <returns>Return if End of header reached.</returns>
        public override bool ParseHeaderLine(BsiParameter result, string line)
        {
            // Returning true switches the base parser into item mode. The marker line is not
            // parsed as a header line.
            if (line.StartsWith("End_of_header", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            Match match = HeaderBsiLine.Match(line);
            if (!match.Success)
            {
                // Lines that do not fit the header layout leave the header unchanged and keep
                // header mode active.
                return false;
            }

            // The first switch keys on the first field and the second switch on the second field,
            // so one line can set values in both.
            switch (match.Groups["Prefix1"].Value.Normalize().ToLowerInvariant())
            {
                case "konfigurierbares material":
                    {
                    var productName = match.Groups["Name"].Value;
                    // A mapped user-friendly name is preferred, and the raw product name is the
                    // fallback.
                    var mapped = GeneratorEnvironment.GetUserFriendlyName(productName);
                    result.Header.Product = mapped ?? productName;
                        }
                    break;
                // This variant matches the label when the umlaut was turned into the Unicode
                // replacement character while decoding.
                case "materialnummer f\uFFFDr pc":
                case "materialnummer für pc":
                    result.Header.MaterialNumberOfPC = match.Groups["Name"].Value;
                    break;
            }

            switch (match.Groups["Name"].Value.Normalize().ToLowerInvariant())
            {
                case "zertifizierung":
                    result.Header.Licence = match.Groups["Value"].Value;
                    break;
                case "schrankart":
                    result.Header.CabinetType = match.Groups["Value"].Value;
                    break;
                case "aufsatzschrank":
                    // Any value other than "nein", case-insensitive and including an empty value,
                    // counts as attached.
                    result.Header.Attachment = !match.Groups["Value"].Value.Equals("nein", System.StringComparison.InvariantCultureIgnoreCase);
                    break;
                case "schaltplanlayout":
                    result.Header.ConnectionScheme = match.Groups["Value"].Value;
                    break;
                case "robotermechanik":
                    result.Header.RobotMechanicalVariantNumber = match.Groups["Value"].Value;
                    result.Header.RobotMechanicalVariantName = match.Groups["Description"].Value;
                    break;
            }

            return false;
        }
    }
}
