using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// The logical string comparer.
    /// </summary>
    public class NaturalSortComparer : IComparer<string>
    {
        /// <summary>
        /// The compare.
        /// </summary>
        /// <param name="x">
        /// The x.
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        /// <param name="caseInsensitive">
        /// The case insensitive.
        /// </param>
        /// <returns>
        /// Less than 0 if x is less than y. Equals 0 if x equals y. Greater than 0 if x is greater than y.
        /// </returns>
        public static int Compare(string x, string y, bool caseInsensitive)
        {
            // Null and empty count as equal, sort before any other string, and never reach the
            // native call.
            if (string.IsNullOrEmpty(x))
            {
                if (string.IsNullOrEmpty(y))
                {
                    return 0;
                }

                return -1;
            }

            if (string.IsNullOrEmpty(y))
            {
                return 1;
            }

            if (caseInsensitive)
            {
                x = x.ToLowerInvariant();
                y = y.ToLowerInvariant();
            }

            // Digit runs compare by numeric value, so "file2" sorts before "file10". Needs
            // shlwapi.dll, so this runs only on Windows.
            return StrCmpLogicalW(x, y);
        }

        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int StrCmpLogicalW(string x, string y);

        #region IComparer<string> Members

        /// <summary>The compare.</summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>Less than 0 if x is less than y. Equals 0 if x equals y. Greater than 0 if x is greater than y.</returns>
        public int Compare(string x, string y)
        {
            // The IComparer form passes caseInsensitive as false.
            return Compare(x, y, false);
        }

        #endregion
    }
}
