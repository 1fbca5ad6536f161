/*
 * Adapts a comparison delegate to IComparer<T>, so a lambda can be passed where sorting APIs need
 * a comparer; a null delegate is rejected at construction.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.ProjectGenerator.Implementation
{
    internal class GComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> compareFunc;

        public GComparer(Func<T, T, int> compareFunc)
        {
            if (compareFunc == null)
            {
                throw new ArgumentNullException(nameof(compareFunc));
            }

            this.compareFunc = compareFunc;
        }

        public int Compare(T x, T y)
        {
            return compareFunc(x, y);
        }
    }
}
