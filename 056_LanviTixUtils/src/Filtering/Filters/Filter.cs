/*
 * Adapts any Func<T, bool> to IFilter<T>; IsSatisfiedBy returns the delegate's result for the
 * candidate.
 */
using System;

namespace LanviTix.Utils.Filtering.Filters
{
    public class Filter<T> : Filtering.Interfaces.IFilter<T>
    {
        private readonly Func<T, bool> criterion;

        public Filter(Func<T, bool> criterion)
        {
            this.criterion = criterion;
        }

        public bool IsSatisfiedBy(T candidate)
        {
            return criterion(candidate);
        }
    }
}
