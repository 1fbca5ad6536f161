using System;
using System.Collections;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace LanviTix.WoVIntegration.Mediators
{
	/// <summary>
	/// Implements a workspace management, that fakes a programming workspace
	/// </summary>
	internal class LanviTixWorkspaceManagement : IWorkspaceManagement
	{
		private readonly IWorkspaceManagement originalImplementation;

		/// <summary>
		/// Initializes a new instance of the <see cref="LanviTixWorkspaceManagement" /> class.
		/// </summary>
		/// <param name="originalImplementation">The original implementation.</param>
		/// <param name="workspaceName">Name of the workspace.</param>
		/// <param name="displayName">The display name for the workspace.</param>
		public LanviTixWorkspaceManagement(IWorkspaceManagement originalImplementation, string workspaceName, string displayName)
		{
			// All members delegate to this wrapped instance; a null instance makes every member
			// throw.
			this.originalImplementation = originalImplementation;
			// The created workspace is assigned through the forwarding setter, so it replaces the
			// active workspace of the wrapped implementation.
			ActiveWorkspace = new Workspace(new WorkspaceConfiguration
			{
				SystemName = workspaceName,
				DisplayName = displayName,
				Default = true,
				Enabled = true,
			});
		}

		/// <summary>
		/// Occurs after the workspace got closed.
		/// </summary>
		public event EventHandler<WorkspaceEventArgs> WorkspaceClosed
		{
			add => this.originalImplementation.WorkspaceClosed += value;
			remove => this.originalImplementation.WorkspaceClosed -= value;
		}

		/// <summary>
		/// Occurs before the workspace is closed.
		/// The closing can be canceled by setting the e.Cancel to true.
		/// </summary>
		public event EventHandler<WorkspaceCancelEventArgs> WorkspaceClosing
		{
			add => this.originalImplementation.WorkspaceClosing += value;
			remove => this.originalImplementation.WorkspaceClosing -= value;
		}

		/// <summary>
		/// Occurs after the workspace with the settings was loaded/activated.
		/// </summary>
		public event EventHandler<WorkspaceEventArgs> WorkspaceLoaded
		{
			add => this.originalImplementation.WorkspaceLoaded += value;
			remove => this.originalImplementation.WorkspaceLoaded -= value;
		}

		/// <summary>
		/// Resets all workspaces.
		/// </summary>
		public void ResetAllWorkspaces()
		{
			this.originalImplementation.ResetAllWorkspaces();
		}

		/// <summary>
		/// Resets the active workspace which means the layout do not longer exist on disk.
		/// </summary>
		public void ResetWorkspace(IWorkspace workspace)
		{
			this.originalImplementation.ResetWorkspace(workspace);
		}

		/// <summary>
		/// Gets a collection of all available Workspaces.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IWorkspace> Workspaces => this.originalImplementation.Workspaces;

		/// <summary>
		/// Gets the current Workspace
		/// </summary>
		public IWorkspace ActiveWorkspace { get => this.originalImplementation.ActiveWorkspace; set => this.originalImplementation.ActiveWorkspace = value; }
	}
}
