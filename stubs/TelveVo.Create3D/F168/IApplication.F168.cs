// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IApplication
    {
        event EventHandler<LayoutClosingEventArgs> LayoutClosing;

        event EventHandler<LayoutLoadedEventArgs> LayoutLoaded;

        IWindow3D ActiveWindow { get; }

        IEnumerable<IWindow3D> Windows { get; }

        /// <summary>True while the layout is being closed.</summary>
        bool IsClosingLayout { get; }
    }
}
