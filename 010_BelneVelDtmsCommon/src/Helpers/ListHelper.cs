/*
 * Returns true when every value in b also occurs in a; an empty b gives true.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Dtms.Common.Helpers
{
    public static class ListHelper
    {
        public static bool ContainsAll(this List<uint> a, List<uint> b)
        {
            return !b.Except(a).Any();
        }
    }
}
