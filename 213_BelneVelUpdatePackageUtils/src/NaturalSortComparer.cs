/*
 * Compares strings in the order the Windows shell uses for file names, where runs of digits
 * compare by numeric value, by delegating to StrCmpLogicalW in shlwapi.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BelneVel.Update.PackageUtils
{
    public class NaturalSortComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return Compare(x, y, false);
        }

        public static int Compare(string x, string y, bool caseInsensitive)
        {
            // A null or empty x sorts before any non-empty y and equals another null or empty
            // value.
            if (String.IsNullOrEmpty(x))
            {
                if (String.IsNullOrEmpty(y))
                {
                    return 0;
                }
                return -1;
            }

            if (caseInsensitive)
            {
                x = x.ToLowerInvariant();
                y = y?.ToLowerInvariant();
            }

            return StrCmpLogicalW(x, y);
        }
        
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int StrCmpLogicalW(string x, string y);
    }
}
