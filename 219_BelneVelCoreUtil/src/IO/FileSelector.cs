using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.CoreUtil.IO
{
    /// <summary>
    /// Selects files by name: a wildcard pattern, or several "name=pattern" terms joined by "or".
    /// A pattern holding a backslash is matched against the whole path, any other against the file
    /// name only. Matching ignores case.
    /// </summary>
    public class FileSelector
    {
        private readonly string criteria;
        private readonly Regex[] patterns;

        public FileSelector(string selectionCriteria)
        {
            criteria = selectionCriteria ?? throw new ArgumentNullException(nameof(selectionCriteria));
            patterns = Regex.Split(criteria, @"\s+or\s+", RegexOptions.IgnoreCase)
                .Select(term => Regex.Replace(term.Trim(), @"^name\s*=\s*", string.Empty, RegexOptions.IgnoreCase))
                .Where(term => term.Length != 0)
                .Select(term => new Regex("^" + Regex.Escape(term).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase))
                .ToArray();
        }

        public bool Evaluate(string fileName)
        {
            return patterns.Any(pattern => pattern.IsMatch(pattern.ToString().Contains(@"\\") ? fileName : Path.GetFileName(fileName)));
        }

        public override string ToString() => criteria;
    }
}
