/*
 * Event data naming the project node concerned; the node is set at construction and then
 * read-only.
 */
using System;

namespace Syritia.Fdt.Container
{
    public class ProjectNodeNameChangedEventsArgs : EventArgs
    {
        public ProjectNodeNameChangedEventsArgs(IProjectNode projectNode)
        {
            this.ProjectNode = projectNode;
        }

        public IProjectNode ProjectNode { get; }
    }
}
