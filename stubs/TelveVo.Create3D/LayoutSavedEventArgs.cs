// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>The layout was saved.</summary>
    public partial class LayoutSavedEventArgs : EventArgs
    {
        /// <summary>The layout's location.</summary>
        public Uri Uri { get; set; }
    }
}
