/*
 * Adds two LINQ-style helpers: DistinctBy keeps the first element for each key in source order,
 * and ToHashSet copies a sequence into a set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Utils
{
    [ExcludeFromCodeCoverage]
    public static class Extensions
    {
        /// <summary>
        /// Because the method uses yield return, the null checks run only when enumeration starts,
        /// not at the call. For example, elements with keys 1, 2, 1 yield only the first two
        /// elements.
        /// </summary>
        [Pure]
        [NotNull]
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>([NotNull] this IEnumerable<TSource> source,
                                                                     [NotNull] Func<TSource, TKey> keySelector)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (keySelector == null)
            {
                throw new ArgumentNullException(nameof(keySelector));
            }

            HashSet<TKey> knownKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                if (knownKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        [Pure]
        [NotNull]
        public static HashSet<T> ToHashSet<T>([NotNull] this IEnumerable<T> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Duplicates collapse according to the default equality comparer for T.
            return new HashSet<T>(source);
        }
    }
}
