/*
 * Sorts robot names so that numbered ones compare by number and all others fall back to a
 * case-insensitive string comparison.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.BasisTech.InlineForms.Helper
{
    public class RobNameComparer : IComparer<string>
    {
        public static bool IsNumeric(string value)
        {
            int result;
            return int.TryParse(value, out result);
        }

        public int Compare(string x, string y)
        {
            // TrimStart removes every leading 'R', so 'RR5' becomes '5'.
            var xRobNbr = x.TrimStart('R');
            var yRobNbr = y.TrimStart('R');

            // Example: 'R10' against 'R9' gives 10 > 9, so 1, while a plain string comparison
            // would put 'R10' first.
            if (IsNumeric(xRobNbr) && IsNumeric(yRobNbr))
            {
                if (Convert.ToInt32(xRobNbr) > Convert.ToInt32(yRobNbr))
                {
                    return 1;
                }

                if (Convert.ToInt32(xRobNbr) < Convert.ToInt32(yRobNbr))
                {
                    return (-1);
                }

                if (Convert.ToInt32(xRobNbr) == Convert.ToInt32(yRobNbr))
                {
                    return 0;
                }
            }

            return string.Compare(x, y, true);
        }
    }
}
