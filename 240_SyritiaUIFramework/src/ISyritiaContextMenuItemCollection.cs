using System.Collections.Generic;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The items of a context menu or of a sub-menu.
    /// </summary>
    public interface ISyritiaContextMenuItemCollection : IEnumerable<ISyritiaContextMenuItem>
    {
        int Count { get; }

        ISyritiaContextMenuItem this[int index] { get; }

        void Add(ISyritiaContextMenuItem item);

        void Insert(int index, ISyritiaContextMenuItem item);

        void Remove(ISyritiaContextMenuItem item);
    }
}
