using System.Collections;

namespace Castle.Core.Internal
{
    /// <summary>
    /// The collection helper of Castle.Core 4 that CollisionFreePathStatementPropertyBox imports; Castle.Core 5
    /// (the version served here) keeps it internal, so this assembly carries its own copy.
    /// </summary>
    internal static class CollectionExtensions
    {
        /// <summary>True for null or for a sequence without elements.</summary>
        public static bool IsNullOrEmpty(this IEnumerable @this)
        {
            if (@this == null)
            {
                return true;
            }

            IEnumerator enumerator = @this.GetEnumerator();
            return !enumerator.MoveNext();
        }
    }
}
