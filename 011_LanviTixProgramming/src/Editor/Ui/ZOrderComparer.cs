using System.Collections.Generic;

namespace LanviTix.Programming.Editor.Ui
{
    /// <summary>
    /// Orders sidebar elements of a line by their z-order, lowest first. Elements of the same z-order
    /// are never equal, so a sorted list keeps all of them (in the order they were added).
    /// </summary>
    internal class ZOrderComparer : IComparer<decimal>
    {
        public int Compare(decimal x, decimal y)
        {
            return x < y ? -1 : 1;
        }
    }
}
