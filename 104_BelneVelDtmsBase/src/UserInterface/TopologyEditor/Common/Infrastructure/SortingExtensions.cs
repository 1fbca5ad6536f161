using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    public static class SortingExtensions
    {
        /// <summary>
        /// Reorders in place with Move rather than Clear and re-add, so bound views get move
        /// notifications and items keep their identity. Duplicates that compare equal resolve to
        /// the first match at or after the position being settled.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection) where T : IComparable<T>
        {
            List<T> sorted = collection.OrderBy(x => x).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                var oldIndex = collection.Skip(i).ToList().IndexOf(sorted[i]) + i;
                if (oldIndex != i)
                {
                    // Each step fixes position i; earlier positions stay settled, so at most Count
                    // - 1 moves happen.
                    collection.Move(oldIndex, i);
                }
            }
        }
    }
}
