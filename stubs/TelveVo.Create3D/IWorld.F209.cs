// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IWorld
    {
        event EventHandler<LayoutItemEventArgs> LayoutItemAdded;
        event EventHandler<LayoutItemEventArgs> LayoutItemRemoving;
    }
}
