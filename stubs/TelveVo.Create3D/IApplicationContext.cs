// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>The host's application contexts (e.g. "Author", "Teach", "Configure"): which one is active.</summary>
    public partial interface IApplicationContext
    {
        event EventHandler ContextChanged;

        IApplicationContextItem Current { get; }

        /// <summary>Makes the context with the id (e.g. "Teach") the active one.</summary>
        void SetContext(string id);
    }
}
