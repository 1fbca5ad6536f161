namespace BelneVel.CoreUtil.Misc
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Compares strings the way the Windows Explorer sorts file names: runs of digits are compared
    /// by their numeric value ("a2" before "a10"), the other characters without regard to case.
    /// Null comes before any string.
    /// </summary>
    public sealed class StringLogicalComparer : IComparer<string>
    {
        public static readonly StringLogicalComparer Default = new StringLogicalComparer();

        public static int Compare(string x, string y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                int result;
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && char.IsDigit(x[i]))
                    {
                        i++;
                    }

                    while (j < y.Length && char.IsDigit(y[j]))
                    {
                        j++;
                    }

                    result = CompareNumbers(x.Substring(startX, i - startX), y.Substring(startY, j - startY));
                }
                else
                {
                    result = string.Compare(x[i].ToString(), y[j].ToString(), StringComparison.CurrentCultureIgnoreCase);
                    i++;
                    j++;
                }

                if (result != 0)
                {
                    return result;
                }
            }

            return (x.Length - i).CompareTo(y.Length - j);
        }

        int IComparer<string>.Compare(string x, string y)
        {
            return Compare(x, y);
        }

        /// <summary>
        /// Compares digit runs by value; of equal values the one with fewer leading zeros comes first.
        /// </summary>
        private static int CompareNumbers(string x, string y)
        {
            string trimmedX = x.TrimStart('0'), trimmedY = y.TrimStart('0');
            int result = trimmedX.Length.CompareTo(trimmedY.Length);
            if (result == 0)
            {
                result = string.CompareOrdinal(trimmedX, trimmedY);
            }

            return result != 0 ? result : x.Length.CompareTo(y.Length);
        }
    }
}
