// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised by the author context when another component becomes the active one.</summary>
    public class ActiveComponentChangedEventArgs : EventArgs
    {
        public ActiveComponentChangedEventArgs(ISimComponent component)
        {
            this.Component = component;
        }

        public ISimComponent Component { get; }
    }
}
