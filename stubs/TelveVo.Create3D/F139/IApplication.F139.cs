// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IApplication
    {
        event EventHandler<LayoutClosingEventArgs> LayoutClosing;

        event EventHandler<LayoutLoadedEventArgs> LayoutLoaded;

        /// <summary>Creates an empty component in the world.</summary>
        ISimComponent CreateComponent(string name);

        event EventHandler LayoutSaved;

        ISelectionManager SelectionManager { get; }

        /// <summary>The material of that name, or null; includeUserMaterials also searches the layout's own materials.</summary>
        IMaterial FindMaterial(string name, bool includeUserMaterials);

        /// <summary>Creates a material of that name in the layout.</summary>
        IMaterial CreateMaterial(string name);
    }
}
