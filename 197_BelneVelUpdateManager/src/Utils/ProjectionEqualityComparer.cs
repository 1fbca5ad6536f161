/*
 * Builds equality comparers that judge objects by a key projected from each one, with an optional
 * key comparer that defaults to EqualityComparer<TKey>.Default. The two static classes only offer
 * factory methods that let C# infer the type arguments. The overload with an ignored first
 * argument lets TSource be inferred from a value, such as an instance of an anonymous type.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Utils
{
    public static class ProjectionEqualityComparer
    {
        public static ProjectionEqualityComparer<TSource, TKey> Create<TSource, TKey>(Func<TSource, TKey> projection)
        {
            return new ProjectionEqualityComparer<TSource, TKey>(projection);
        }

        public static ProjectionEqualityComparer<TSource, TKey> Create<TSource, TKey>(TSource ignored,
                                                                                       Func<TSource, TKey> projection)
        {
            return new ProjectionEqualityComparer<TSource, TKey>(projection);
        }
    }

    public static class ProjectionEqualityComparer<TSource>
    {
        public static ProjectionEqualityComparer<TSource, TKey> Create<TKey>(Func<TSource, TKey> projection)
        {
            return new ProjectionEqualityComparer<TSource, TKey>(projection);
        }
    }

    public class ProjectionEqualityComparer<TSource, TKey> : IEqualityComparer<TSource>
    {
        private readonly IEqualityComparer<TKey> comparer;

        private readonly Func<TSource, TKey> projection;

        public ProjectionEqualityComparer(Func<TSource, TKey> projection)
            : this(projection, null)
        {
        }

        /// <summary>
        /// A null projection throws; a null comparer falls back to the default comparer for TKey.
        /// </summary>
        public ProjectionEqualityComparer([NotNull] Func<TSource, TKey> projection, [CanBeNull] IEqualityComparer<TKey> comparer)
        {
            this.projection = projection ?? throw new ArgumentNullException(nameof(projection));
            this.comparer = comparer ?? EqualityComparer<TKey>.Default;
        }

        [SonarSuppression(new[] { "S2955" })]
        public bool Equals(TSource x, TSource y)
        { 
            // Two nulls count as equal and a single null as unequal, so Equals never calls the
            // projection with null. For example, when comparing by a Name key, two records named
            // "A" are equal.
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return comparer.Equals(projection(x), projection(y));
        }

        /// <summary>
        /// Hashes the projected key with the same comparer, so objects that Equals treats as equal
        /// get the same hash.
        /// </summary>
        public int GetHashCode(TSource obj)
        {
            return comparer.GetHashCode(projection(obj));
        }
    }
}
