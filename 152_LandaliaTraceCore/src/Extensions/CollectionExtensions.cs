using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Landalia.Trace.Core.Extensions;

/// <summary>
/// Extension methods for collections.
/// </summary>
public static class CollectionExtensions
{
    /// <summary>
    /// Gives a read-only view of the list; it cannot be cast back to change the list.
    /// </summary>
    public static IReadOnlyList<T> AsReadOnlyList<T>(this IList<T> list) => new ReadOnlyCollection<T>(list);
}
