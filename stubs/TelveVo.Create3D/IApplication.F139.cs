// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IApplication
    {
        event EventHandler<LayoutClosingEventArgs> LayoutClosing;


        /// <summary>Creates an empty component in the world.</summary>
        ISimComponent CreateComponent(string name);


        ISelectionManager SelectionManager { get; }


        /// <summary>Creates a material of that name in the layout.</summary>
        IMaterial CreateMaterial(string name);
    }
}
