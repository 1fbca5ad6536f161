using System;
using System.Collections.Generic;
using System.Linq;

namespace LanviTix.Utils.Utilities
{
    /// <summary>
    /// Extension methods for lists
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Sort the items based on the provided dependency tree
        /// </summary>
        /// <param name="source"></param>
        /// <param name="getDependencies"></param>
        /// <param name="getKey"></param>
        /// <typeparam name="T">Type of the items to sort</typeparam>
        /// <typeparam name="TKey">Type of the item name to use for sorting</typeparam>
        /// <returns>Sorted list</returns>
        public static IList<T> Sort<T, TKey>(this IEnumerable<T> source, Func<T, IEnumerable<TKey>> getDependencies, Func<T, TKey> getKey)
        {
            var list = source.ToList();
            // Keys are mapped back to items so the depth-first sort below can run on the items
            // themselves.
            return Sort(list, RemapDependencies(list, getDependencies, getKey));
        }

        /// <summary>
        /// Sort the items based on the provided dependency tree
        /// </summary>
        /// <param name="source"></param>
        /// <param name="getDependencies"></param>
        /// <typeparam name="T">Type of the items to sort</typeparam>
        /// <returns>Sorted list</returns>
        public static IList<T> Sort<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> getDependencies)
        {
            var sorted = new List<T>();
            var visited = new Dictionary<T, bool>();
            foreach (var item in source)
            {
                Visit(item, getDependencies, sorted, visited);
            }

            return sorted;
        }

        private static Func<T, IEnumerable<T>> RemapDependencies<T, TKey>(IEnumerable<T> source,
            Func<T, IEnumerable<TKey>> getDependencies, Func<T, TKey> getKey)
        {
            // ToDictionary throws if two items share a key.
            var map = source.ToDictionary(getKey);
            return item =>
            {
                var dependencies = getDependencies(item)?.ToList();
                if (dependencies == null)
                {
                    return null;
                }

                var mappedDependencies = new List<T>();
                foreach (var dependency in dependencies)
                {
                    // Dependencies whose key matches no item in the source are dropped, not
                    // reported.
                    if (map.TryGetValue(dependency, out var itemValue))
                    {
                        mappedDependencies.Add(itemValue);
                    }
                }

                return mappedDependencies;
            };
        }

        /// <summary>
        /// Depth-first visit: true marks an item still on the current path, false marks it
        /// finished.
        /// </summary>
        private static void Visit<T>(T item, Func<T, IEnumerable<T>> getDependencies, List<T> sorted, Dictionary<T, bool> visited)
        {
            // Seeing an item that is still on the current path means the dependencies form a
            // cycle.
            if (visited.TryGetValue(item, out var inProcess))
            {
                if (inProcess)
                {
                    throw new ArgumentException("Cyclic dependency found.");
                }
            }
            else
            {
                visited[item] = true;

                // A null dependency list is treated the same as no dependencies.
                var dependencies = getDependencies(item);
                if (dependencies != null)
                {
                    foreach (var dependency in dependencies)
                    {
                        Visit(dependency, getDependencies, sorted, visited);
                    }
                }

                visited[item] = false;
                // Items are added only after all their dependencies, so for A needing B the result
                // is [B, A].
                sorted.Add(item);
            }
        }
    }
}
