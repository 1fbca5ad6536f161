/*
 * Keeps context menu items in a list in the order they are added or inserted, and enumerates them
 * in that order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// The items of a context menu or of a sub-menu, in their order.
    /// </summary>
    public class SyritiaContextMenuItemCollection : ISyritiaContextMenuItemCollection
    {
        private readonly List<ISyritiaContextMenuItem> items = new List<ISyritiaContextMenuItem>();

        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        public ISyritiaContextMenuItem this[int index]
        {
            get
            {
                return this.items[index];
            }
        }

        public void Add(ISyritiaContextMenuItem item)
        {
            // Nulls and duplicates are accepted as given.
            this.items.Add(item);
        }

        public void Insert(int index, ISyritiaContextMenuItem item)
        {
            // Any index from 0 to Count is valid, and Count appends; any other index throws
            // ArgumentOutOfRangeException.
            this.items.Insert(index, item);
        }

        public void Remove(ISyritiaContextMenuItem item)
        {
            // Removes only the first equal item and does nothing when the item is absent.
            this.items.Remove(item);
        }

        public IEnumerator<ISyritiaContextMenuItem> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
