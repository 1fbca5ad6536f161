using System.Collections.Generic;

namespace UX.LanviTix.ProcessLayer.Common.Path
{
    /// <summary>
    /// <c>AddRange</c> on a list typed as <see cref="IList{T}"/> (the visualizers' geometry lists), as
    /// this folder calls it.
    /// </summary>
    internal static class CollectionExtensions
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            if (list is List<T> concrete)
            {
                concrete.AddRange(items);
                return;
            }

            foreach (T item in items)
            {
                list.Add(item);
            }
        }
    }
}
