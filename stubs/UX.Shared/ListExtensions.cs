// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TelveVo.UX.Shared
{
    /// <summary>Sorting helpers of the host's shared UI library.</summary>
    public static class ListExtensions
    {
        private static readonly Regex Chunks = new Regex(@"\d+|\D+", RegexOptions.Compiled);

        /// <summary>
        /// Sorts the list in natural order of the items' text (digit runs compare by their number, "2" before "10").
        /// </summary>
        public static void SortNaturally<T>(this List<T> list, bool descending)
        {
            list.Sort((a, b) => descending ? CompareNaturally(b?.ToString(), a?.ToString()) : CompareNaturally(a?.ToString(), b?.ToString()));
        }

        private static int CompareNaturally(string a, string b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }

            MatchCollection x = Chunks.Matches(a), y = Chunks.Matches(b);
            for (int i = 0; i < Math.Min(x.Count, y.Count); i++)
            {
                string p = x[i].Value, q = y[i].Value;
                int result = char.IsDigit(p[0]) && char.IsDigit(q[0])
                    ? decimal.Parse(p).CompareTo(decimal.Parse(q))
                    : string.Compare(p, q, StringComparison.OrdinalIgnoreCase);
                if (result != 0)
                {
                    return result;
                }
            }

            return x.Count.CompareTo(y.Count);
        }
    }
}
