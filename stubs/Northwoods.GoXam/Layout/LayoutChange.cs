// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;

namespace Northwoods.GoXam.Layout
{
    /// <summary>Diagram changes that can start a layout.</summary>
    [Flags]
    public enum LayoutChange
    {
        None = 0,
        CollectionReset = 1,
        NodeAdded = 2,
        NodeRemoved = 4,
        LinkAdded = 8,
        LinkRemoved = 16,
        NodeSizeChanged = 32,
        NodeLocationChanged = 64,
        InitialLayout = 128,
        All = 0xFFFF
    }
}
