/*
 * Go-to target for one workspace that uses its display name as both base constructor arguments. It
 * loads the workspace icon lazily and caches it. Dispose frees that icon and drops the references.
 */
using System;
using Syritia.Components;
using System.Drawing;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces.GoTo;

namespace BelneVel.BrisaLio.GoToTargets
{
	public class WorkspaceGotoTarget : GotoTarget, IDisposable
	{
		private bool disposed;

		private Icon icon;

		public WorkspaceGotoTarget(IWorkspace workspace, ICommonResourceService2 resourceService) : base(workspace.DisplayName, workspace.DisplayName)
		{
			Workspace = workspace;
			ResourceService = resourceService;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The first read fetches and caches the icon, and later reads reuse it until Dispose.
		/// </summary>
		public override object Icon => icon ?? (icon = ResourceService.GetIcon(Workspace.IconName));

		public IWorkspace Workspace { get; set; }

		private ICommonResourceService2 ResourceService { get; set; }

		protected virtual void Dispose(bool disposing)
		{
			// The flag keeps a repeated Dispose from disposing the icon twice.
			if (!disposed && disposing)
			{
				if (icon != null)
				{
					icon.Dispose();
				}
				icon = null;
				Workspace = null;
				ResourceService = null;
			}
			disposed = true;
		}
	}

}
