// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IWorld : ISimWorld
    {
        event EventHandler<ComponentAddedEventArgs> ComponentAdded;
        event EventHandler<ComponentRemovingEventArgs> ComponentRemoving;
        IReadOnlyList<ISimComponent> Components { get; }
        IEnumerable<ILayoutItem> LayoutItems { get; }
        ISimComponent CreateComponent(string name);
        T CreateLayoutItem<T>(string name) where T : ILayoutItem;

        ISimNode WorldRoot { get; }
    }
}
