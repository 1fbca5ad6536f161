/*
 * Event data naming a workspace, with a Cancel flag that handlers may set.
 */
using System.ComponentModel;

namespace Syritia.UIFramework
{
    public class WorkspaceCancelEventArgs : CancelEventArgs
    {
        public WorkspaceCancelEventArgs(IWorkspace workspace)
        {
            this.Workspace = workspace;
        }

        public IWorkspace Workspace { get; }
    }
}
