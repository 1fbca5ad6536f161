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

        void DeleteView(IView3D view);

        void UpdateView(IView3D view);

        /// <summary>The layout item of that name; null if none.</summary>
        ILayoutItem FindLayoutItem(string name);

        void DeleteComponent(ISimComponent component);

        event EventHandler<LayoutItemEventArgs> LayoutItemAdded;
        event EventHandler<LayoutItemEventArgs> LayoutItemRemoving;
    }
}
