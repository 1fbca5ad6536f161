using System.Collections.ObjectModel;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Analysis.util.DataSets
{
    /// <summary>
    /// Observable collection whose <see cref="Contains"/> compares the items' texts, so a new item
    /// describing an item already held (same text) counts as contained.
    /// </summary>
    /// <typeparam name="T">Item type.</typeparam>
    public class StringContainObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Whether an item with the same text as <paramref name="item"/> is in the collection.
        /// </summary>
        public new bool Contains(T item)
        {
            var text = item?.ToString();
            return this.Any(x => (x?.ToString()) == text);
        }
    }
}
