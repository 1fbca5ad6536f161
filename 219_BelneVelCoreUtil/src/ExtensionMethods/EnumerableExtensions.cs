namespace BelneVel.CoreUtil.ExtensionMethods
{
    using System.Collections.Generic;
    using System.Linq;

    public static class EnumerableExtensions
    {
        /// <summary>
        /// True when both sequences are null, or both hold equal items in the same order.
        /// </summary>
        public static bool EnumerableEqual<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        /// <summary>The sequence itself when it already is a list, else a list of its items (enumerated once).</summary>
        public static List<T> AsList<T>(this IEnumerable<T> source) => source as List<T> ?? source.ToList();

        public static void ForEach<T>(this IEnumerable<T> source, System.Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// The elements of <paramref name="source"/> whose key has not come before, in their order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, System.Func<T, TKey> keySelector)
        {
            var keys = new HashSet<TKey>();
            foreach (T item in source)
            {
                if (keys.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// The index of the first element that matches <paramref name="predicate"/>, or -1.
        /// </summary>
        public static int GetFirstIndexOf<T>(this IList<T> source, System.Func<T, bool> predicate)
        {
            for (int i = 0; i < source.Count; i++)
            {
                if (predicate(source[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Whether no two elements of <paramref name="source"/> are equal by <paramref name="areEqual"/>.
        /// </summary>
        public static bool IsUniqueCollection<T>(this IList<T> source, System.Func<T, T, bool> areEqual)
        {
            for (int i = 0; i < source.Count; i++)
            {
                for (int j = i + 1; j < source.Count; j++)
                {
                    if (areEqual(source[i], source[j]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Whether each element of <paramref name="required"/> has an element of <paramref name="source"/> that
        /// <paramref name="matches"/> it.
        /// </summary>
        public static bool ContainsAllWithDifferentType<T, TOther>(this IEnumerable<T> source, IEnumerable<TOther> required, System.Func<T, TOther, bool> matches)
        {
            IList<T> items = source.AsList();
            return required.All(r => items.Any(item => matches(item, r)));
        }

        /// <summary>
        /// Adds each element of <paramref name="items"/> to <paramref name="collection"/>.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
