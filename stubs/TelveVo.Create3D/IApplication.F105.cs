// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IApplication
    {
        /// <summary>The location of the open layout; null while it is not saved.</summary>
        Uri LayoutUri { get; }

        bool LayoutModified { get; }

        void SaveLayout(Uri uri);

        void CloseLayout();

        ISimComponent[] LoadLayout(Uri uri);

        IMaterial CreateMaterial(string name, bool isGlobal);
    }
}
