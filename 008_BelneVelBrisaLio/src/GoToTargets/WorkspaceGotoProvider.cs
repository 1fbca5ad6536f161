/*
 * Offers every workspace other than the active one as a go-to target, and makes the chosen one
 * active. Each target stores its workspace in Tag, and Jump reads it back from there.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using BelneVel.BrisaLio.Properties;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces.GoTo;

namespace BelneVel.BrisaLio.GoToTargets
{
	public class WorkspaceGotoProvider : GotoProvider
	{
		private readonly IWorkspaceManagement workspaceManagement;

		private readonly ICommonResourceService2 commonResourceService;

		public WorkspaceGotoProvider(IWorkspaceManagement workspaceManagement, ICommonResourceService2 commonResourceService)
		{
			this.workspaceManagement = workspaceManagement;
			this.commonResourceService = commonResourceService;
		}

		public override void Jump(IGotoTarget jumpTarget)
		{
			GotoTarget gotoTarget = jumpTarget as GotoTarget;
			if (gotoTarget != null)
			{
				// Relies on Tag having been set to the workspace in LoadWorkSpaces.
				workspaceManagement.ActiveWorkspace = (IWorkspace)gotoTarget.Tag;
			}
		}

		public override IEnumerable<IGotoTarget> Provide()
		{
			return LoadWorkSpaces();
		}

		private IEnumerable<IGotoTarget> LoadWorkSpaces()
		{
			// Resolved once per enumeration and shared by every target yielded.
			string description = Resources.WorkspaceChange;
			foreach (IWorkspace w in workspaceManagement.Workspaces.OfType<IWorkspace>())
			{
				// The active workspace is skipped, since jumping to it would change nothing.
				if (w != workspaceManagement.ActiveWorkspace && w != null)
				{
					yield return new WorkspaceGotoTarget(w, commonResourceService)
					{
						Tag = w,
						Description = description
					};
				}
			}
		}
	}

}
