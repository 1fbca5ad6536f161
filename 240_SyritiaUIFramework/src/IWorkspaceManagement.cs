/*
 * Defines access to the workspaces and the active one, with reset operations and events around
 * loading and closing.
 */
using System;
using System.Collections.Generic;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The workspaces and the active one.
    /// </summary>
    public interface IWorkspaceManagement
    {
        event EventHandler<WorkspaceEventArgs> WorkspaceClosed;

        /// <summary>
        /// Handlers can set Cancel on the arguments to ask that the close be stopped.
        /// </summary>
        event EventHandler<WorkspaceCancelEventArgs> WorkspaceClosing;

        event EventHandler<WorkspaceEventArgs> WorkspaceLoaded;

        IWorkspace ActiveWorkspace { get; set; }

        IEnumerable<IWorkspace> Workspaces { get; }

        void ResetAllWorkspaces();

        void ResetWorkspace(IWorkspace workspace);
    }
}
