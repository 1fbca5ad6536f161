/*
 * Event data carrying one project node, set once in the constructor and never changed.
 */
using System;

namespace Syritia.Fdt.Container
{
    public class TopologyChangedEventArgs : EventArgs
    {
        public TopologyChangedEventArgs(IProjectNode projectNode)
        {
            this.ProjectNode = projectNode;
        }

        public IProjectNode ProjectNode { get; }
    }
}
