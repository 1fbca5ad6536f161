// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Names the layout item the world added or is removing.</summary>
    public class LayoutItemEventArgs : EventArgs
    {
        public LayoutItemEventArgs(ILayoutItem layoutItem)
        {
            this.LayoutItem = layoutItem;
        }

        public ILayoutItem LayoutItem { get; }
    }
}
