/*
 * Sorts the list in place by OnlineItem's > operator. The strict > keeps equal items in their
 * original order, and lists of 0 or 1 items are left untouched.
 */
using System.Collections.Generic;

namespace Syritia.Internal.Text
{
    internal static class OnlineItemSorter
    {
        public static void Sort(IList<OnlineItem> onlineItemList)
        {
            // insertion sort algotithm
            for (int i = 1; i < onlineItemList.Count; i++)
            {
                int j = i;
                OnlineItem itemToInsert = onlineItemList[j];
                // Example: [3, 1, 2] becomes [1, 3, 2], then [1, 2, 3].
                while (j > 0 && onlineItemList[j - 1] > itemToInsert)
                {
                    onlineItemList[j] = onlineItemList[j - 1];
                    j--;
                }

                onlineItemList[j] = itemToInsert;
            }
        }
    }
}
