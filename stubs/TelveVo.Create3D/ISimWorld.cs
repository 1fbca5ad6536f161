// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>The host's 3D world: the components in the layout.</summary>
    public partial interface ISimWorld
    {
        IEnumerable<ISimComponent> Components { get; }

        ILayoutItem FindLayoutItem(string name);

        T CreateLayoutItem<T>(string name) where T : ILayoutItem;
    }
}
