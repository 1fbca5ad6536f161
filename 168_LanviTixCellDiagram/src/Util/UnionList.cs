/*
 * Makes a list hold the same items as a source sequence while keeping the items already present in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanviTix.CellDiagram.Util
{
    public static class UnionList<T>
    where T : IEquatable<T>
    {
        /// <summary>
        /// Appends the source items that are missing, then removes the destination items absent
        /// from the source. For example, destination [a,b,c] and source [c,d] yield [c,d]. Removals
        /// are collected first because the list cannot change while it is being enumerated.
        /// </summary>
        public static void RefreshItems(IList<T> destination, IEnumerable<T> source)
        {
            List<T> sourceCopy = source.ToList();

            foreach (T item in sourceCopy)
            {
                if (!destination.Contains(item))
                {
                    destination.Add(item);
                }
            }

            var itemsToBeRemoved = new List<T>();

            foreach (T item in destination)
            {
                if (!sourceCopy.Contains(item))
                {
                    itemsToBeRemoved.Add(item);
                }
            }

            if (itemsToBeRemoved.Any())
            {
                itemsToBeRemoved.ForEach(x => destination.Remove(x));
            }
        }
    }
}
