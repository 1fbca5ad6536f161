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
        public static IList<T> AsList<T>(this IEnumerable<T> source) => source as IList<T> ?? source.ToList();

        public static void ForEach<T>(this IEnumerable<T> source, System.Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}
