using System;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// The data a tree of the FDT views drags: one project node (under the format of this class's full name).
    /// </summary>
    [Serializable]
    public class FdtTreeDragDropItemArgs
    {
        public FdtTreeDragDropItemArgs(IProjectNode projectNode)
        {
            this.ProjectNode = projectNode;
        }

        public IProjectNode ProjectNode { get; }
    }
}
