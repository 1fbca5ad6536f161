/*
 * Splits text at each '\n' and trims '\r' from both ends of every piece, keeping empty pieces.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Editors.Common.Reversing
{
    public static class StringExtensions
    {
        public static IEnumerable<string> SplitLines(this string lines)
        {
            return Array.ConvertAll(lines.Split(new char[] { '\n' }, StringSplitOptions.None), (l) => { return l.Trim(new char[] { '\r' }); });
        }
    }
}
