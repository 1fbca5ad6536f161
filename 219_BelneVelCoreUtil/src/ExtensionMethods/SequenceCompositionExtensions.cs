namespace BelneVel.CoreUtil.ExtensionMethods
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Builds new sequences from existing ones without changing them.
    /// </summary>
    public static class SequenceCompositionExtensions
    {
        public static IEnumerable<T> InsertFirst<T>(this IEnumerable<T> source, T item)
        {
            return new[] { item }.Concat(source);
        }

        public static IEnumerable<T> InsertLast<T>(this IEnumerable<T> source, T item)
        {
            return source.Concat(new[] { item });
        }

        /// <summary>
        /// Applies the selector to each pair of neighbouring items: (1st, 2nd), (2nd, 3rd) ...
        /// </summary>
        public static IEnumerable<TResult> TransformPairs<T, TResult>(this IEnumerable<T> source, Func<T, T, TResult> selector)
        {
            var items = source.ToList();
            for (var i = 1; i < items.Count; i++)
            {
                yield return selector(items[i - 1], items[i]);
            }
        }
    }
}
