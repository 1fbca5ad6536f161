/*
 * Runs an action on each element of a sequence, in enumeration order.
 */
using System;
using System.Collections.Generic;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    public static class CollectionExtensions
    {
        public static void Do<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            // A null sequence returns quietly, while a null action throws only once the first
            // element is reached.
            if (sequence == null)
            {
                return;
            }
            IEnumerator<T> enumerator = sequence.GetEnumerator();
            while (enumerator.MoveNext())
            {
                T current = enumerator.Current;
                action(current);
            }
        }
    }
}
