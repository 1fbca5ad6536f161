/*
 * Event data naming the workspace an event concerns.
 */
using System;

namespace Syritia.UIFramework
{
    public class WorkspaceEventArgs : EventArgs
    {
        public WorkspaceEventArgs(IWorkspace workspace)
        {
            this.Workspace = workspace;
        }

        public IWorkspace Workspace { get; }
    }
}
