/*
 * Decides whether two sequences of KRL lines are equal after each line is normalized by the
 * options, with empty lines dropped when white space is ignored. Both sides go through the same
 * lazy pipeline and are compared line by line in order.
 */
namespace BelneVel.CoreUtil.FileComparing
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Compares KRL source or data lines (KRL is case-insensitive, ';' starts a comment, '"' encloses a string).
    /// </summary>
    public static class KrlDatFileDiff
    {
        public static bool AreEqual(IEnumerable<string> sourceLines, IEnumerable<string> targetLines, KrlDatOptions options)
        {
            // Null options compare with the defaults of KrlDatOptions.
            options = options ?? new KrlDatOptions();
            return Normalize(sourceLines, options).SequenceEqual(Normalize(targetLines, options));
        }

        private static IEnumerable<string> Normalize(IEnumerable<string> lines, KrlDatOptions options)
        {
            return lines.Select(line => NormalizeLine(line ?? string.Empty, options))
                        .Where(line => !options.IgnoreWhiteSpace || line.Length > 0);
        }

        private static string NormalizeLine(string line, KrlDatOptions options)
        {
            var result = new StringBuilder(line.Length);
            var inString = false;
            var pendingSpace = false;
            foreach (var c in line)
            {
                // The comment check comes before quote tracking, so a ';' inside a string is kept.
                if (!inString && c == ';' && options.IgnoreComments)
                {
                    break;
                }

                if (!inString && options.IgnoreWhiteSpace && char.IsWhiteSpace(c))
                {
                    // Runs of white space become one pending space that is written only before a
                    // following character, so leading and trailing blanks vanish: with all options
                    // on, "  a  = 1 ; x" becomes "A = 1".
                    pendingSpace = result.Length > 0;
                    continue;
                }

                if (pendingSpace)
                {
                    result.Append(' ');
                    pendingSpace = false;
                }

                if (c == '"')
                {
                    inString = !inString;
                }

                result.Append(!inString && options.IgnoreCase ? char.ToUpperInvariant(c) : c);
            }

            return result.ToString();
        }
    }
}
