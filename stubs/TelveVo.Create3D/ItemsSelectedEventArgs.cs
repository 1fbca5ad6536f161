// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public class ItemsSelectedEventArgs : EventArgs
    {
        public ItemsSelectedEventArgs(object[] items, bool appendToSelection)
        {
            Items = items;
            AppendToSelection = appendToSelection;
        }

        public object[] Items { get; }

        public bool AppendToSelection { get; }

    }
}
