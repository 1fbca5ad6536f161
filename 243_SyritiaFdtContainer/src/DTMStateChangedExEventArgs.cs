using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The state of the DTM of <see cref="ProjectNode"/> changed.
    /// </summary>
    public class DTMStateChangedExEventArgs : EventArgs
    {
        public DTMStateChangedExEventArgs(IProjectNode projectNode)
        {
            this.ProjectNode = projectNode;
        }

        public IProjectNode ProjectNode { get; }
    }
}
