// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>The feature tree of a node of a component changed.</summary>
    public class FeatureTreeChangedEventArgs : EventArgs
    {
        public FeatureTreeChangedEventArgs(ISimComponent component, ISimNode node)
        {
            this.Component = component;
            this.Node = node;
        }

        public ISimComponent Component { get; }

        public ISimNode Node { get; }
    }
}
