/*
 * Picks a BSI parser for a file name by matching the name, without its directory and ignoring
 * case, against the regex patterns registered for each parser. GetParser returns the first parser
 * in dictionary order that has a matching pattern and throws NoATDParserAvailable when none
 * matches. CanParse answers the same question as a bool. The patterns are not anchored, so a name
 * that merely contains a pattern also matches.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExceptionHandling;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.ProjectGenerator.Parser
{
    public static class BsiFileHelper
    {
        private static readonly string krc4Pattern = "00" + MaterialMatcher + "_KRC4_SCHRANKINFO.csv";
        private static readonly string krc4SPattern = "00" + MaterialMatcher + "_KRC4S_SCHRANKINFO.csv";
        private static readonly string krc5MicroPattern = "00" + MaterialMatcher + "_CO_C5M_CO_BSI.csv";
        private static readonly string krc5Pattern = "00" + MaterialMatcher + "_CO_C5_CO_BSI.csv";
        private static readonly string krc5CabinetPattern = "00" + MaterialMatcher + "_CO_C5_BSI.csv";

        /// <summary>
        /// MaterialMatcher is a constant, so the pattern fields above can use it even though it is
        /// declared after them.
        /// </summary>
        private const string MaterialMatcher = "(?<MaterialNumber>[\\d]*)";
        /// <summary>
        /// Each parser instance is created once and returned to every caller of GetParser.
        /// </summary>
        private static readonly Dictionary<IBsiParser, List<string>> KnownPatterns = new Dictionary<IBsiParser, List<string>>
        {
            { new BsiC4Parser(), new List<string> { krc4Pattern, krc4SPattern } },
            { new BsiC5Parser(), new List<string> { krc5MicroPattern, krc5Pattern } },
            { new BsiC5CabinetParser(), new List<string> { krc5CabinetPattern } }
        };

        public static bool CanParse([NotNull] string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            return KnownPatterns
                .Any(pattern => pattern.Value
                     .Any(p => Regex
                          .Match(Path.GetFileName(fileName), p, RegexOptions.IgnoreCase).Success));
        }

        public static IBsiParser GetParser([NotNull] string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            foreach (var pattern in KnownPatterns
                .Where(pattern => pattern.Value
                       .Any(p => Regex
                            .Match(Path.GetFileName(fileName), p, RegexOptions.IgnoreCase).Success)))
            {
                return pattern.Key;
            }

            throw MessageHelper.CreateException(ExceptionSource.Context, ProjectGeneratorErrorCode.NoATDParserAvailable, fileName);
        }

        /// <summary>
        /// Turns each pattern into a concrete name by replacing the group with the material number
        /// stripped of leading zeros. After the literal "00", the number "000123" gives
        /// "00123_KRC4_SCHRANKINFO.csv".
        /// </summary>
        internal static IEnumerable<string> BsiNameMasks(string materialNumberCabinet) =>
            KnownPatterns.SelectMany(x => x.Value).Select(c => c.Replace(MaterialMatcher, materialNumberCabinet.TrimStart('0')));
    }
}
