namespace BelneVel.CoreUtil.Misc
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Matches a controller type against a type range: patterns separated by ';' or ',', where '*' stands for any
    /// text and '?' for one character, compared without regard to case. An empty range admits every type.
    /// </summary>
    public class KrcTypeParser
    {
        public bool IsInRange(string krcType, string krcTypeRange)
        {
            var patterns = (krcTypeRange ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                                                         .Select(p => p.Trim())
                                                         .Where(p => p.Length > 0)
                                                         .ToList();
            if (patterns.Count == 0)
            {
                return true;
            }

            var type = (krcType ?? string.Empty).Trim();
            return patterns.Any(p => Regex.IsMatch(type, "^" + Regex.Escape(p).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));
        }
    }
}
