// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelveVo.UX.Shared
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>A new observable collection holding the items in their order.</summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) => new ObservableCollection<T>(items);
    }
}
