/*
 * Passes each item through unchanged while running an action on it lazily. The action runs only
 * during enumeration and runs again on each re-enumeration.
 */
namespace BelneVel.Diff.Extensions {
    using System;
    using System.Collections.Generic;

    public static class IEnumerableExtensions {
        public static IEnumerable<T> Do<T>(this IEnumerable<T> self, Action<T> action) {
            foreach (var item in self) {
                action(item);
                yield return item;
            }
        }
    }
}
