/*
 * Builds composite filters by wrapping existing ones in new Filter delegates that consult the
 * originals on every evaluation rather than caching their results.
 */
using LanviTix.Utils.Filtering.Interfaces;

namespace LanviTix.Utils.Filtering.Filters
{
    public static class FilterExtensions
    {
        public static IFilter<T> And<T>(this IFilter<T> originalFilter, IFilter<T> otherFilter)
        {
            // && short-circuits, so otherFilter is not evaluated when originalFilter rejects; in
            // Or, otherFilter is skipped when the first filter accepts.
            return new Filter<T>(candidate => originalFilter.IsSatisfiedBy(candidate) && otherFilter.IsSatisfiedBy(candidate));
        }

        public static IFilter<T> Not<T>(this IFilter<T> filter)
        {
            return new Filter<T>(candidate => !filter.IsSatisfiedBy(candidate));
        }

        public static IFilter<T> Or<T>(this IFilter<T> originalFilter, IFilter<T> otherFilter)
        {
            return new Filter<T>(candidate => originalFilter.IsSatisfiedBy(candidate) || otherFilter.IsSatisfiedBy(candidate));
        }
    }
}
