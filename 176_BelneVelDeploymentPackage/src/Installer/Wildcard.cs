using System;
using System.Text.RegularExpressions;

namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// A Regex built from a file-name wildcard; matching ignores case unless the caller passes its
    /// own options.
    /// </summary>
    public class Wildcard : Regex
    {
        /// <summary>
        /// Initializes a new instance of WildCard.
        /// </summary>
        /// <param name="pattern">Wildcard pattern.</param>
        public Wildcard(string pattern)
            : base(WildcardToRegex(pattern), RegexOptions.IgnoreCase)
        {
        }

        /// <summary>
        /// Initializes a new instance of WildCard.
        /// </summary>
        /// <param name="pattern">Wildcard pattern.</param>
        /// <param name="options">Regular expression options. RegexOptions.Compiled can improve performance.</param>
        public Wildcard(string pattern, RegexOptions options)
            : base(WildcardToRegex(pattern), options)
        {
        }

        /// <summary>
        /// Converts a wildcard to a regex.
        /// </summary>
        /// <param name="pattern">Wildcard pattern.</param>
        /// <returns>Regex equivalent of the wildcard.</returns>
        public static string WildcardToRegex(string pattern)
        {
            // Escapes every regex character first, then turns the escaped \* into .* and \? into a
            // single character, anchored at both ends; "*.wvs" becomes ^.*\.wvs$, which matches
            // "a.wvs" but not "a.wvs.bak".
            return "^" + Regex.Escape(pattern).
            Replace(@"\*", ".*").
            Replace(@"\?", ".") + "$";
        }
    }
}
