// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;

namespace Northwoods.GoXam
{
    /// <summary>The layers a search for parts looks in.</summary>
    [Flags]
    public enum SearchLayers
    {
        Nodes = 1,
        Links = 2,
        Adornments = 4,
        Parts = Nodes | Links
    }
}
