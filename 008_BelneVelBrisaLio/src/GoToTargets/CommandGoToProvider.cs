/*
 * Builds go-to targets that run commands, from a list of command entries read once from
 * configuration when the provider is constructed. Provide first yields targets for entries that
 * are not bound to a device controller, then, for each up-to-date controller in the open solution,
 * one target per controller-bound entry. Entries are filtered by the active workspace and by
 * whether a solution is open. Jump runs the chosen target's command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.BrisaLio.GoToTargets
{
	public class CommandGotoProvider : GotoProvider
	{
		private readonly IAtomsServices atomsServices;

		private readonly ISyritiaCommandManager commandManager;

		private readonly ICommonResourceService2 commonResourceService;

		private readonly IWorkspaceManagement workspaceManagement;

		/// <summary>
		/// Starts empty, so the provider offers nothing when the configuration section is missing
		/// or holds no entry array.
		/// </summary>
		private IList<GoToCommandConfiguation> configuredCommands = new List<GoToCommandConfiguation>();

		public CommandGotoProvider(IAtomsServices atomsServices, ISyritiaCommandManager commandManager, ISyritiaConfigurationService configurationService, ICommonResourceService2 commonResourceService, IWorkspaceManagement workspaceManagement)
		{
			this.atomsServices = atomsServices;
			this.commandManager = commandManager;
			this.commonResourceService = commonResourceService;
			this.workspaceManagement = workspaceManagement;
			// Configuration is read only here, so the command list stays fixed for the provider's
			// lifetime.
			LoadConfiguration(configurationService);
		}

		public override void Jump(IGotoTarget jumpTarget)
		{
			// Targets of any other type are ignored.
			CommandGotoTarget commandGotoTarget = jumpTarget as CommandGotoTarget;
			if (commandGotoTarget != null)
			{
				commandGotoTarget.Execute();
			}
		}

		public override IEnumerable<IGotoTarget> Provide()
		{
			// Provide is an iterator, so this is read when enumeration starts, not when Provide is
			// called.
			bool solutionOpen = atomsServices.ObjectStore.Solution.IsOpen;
			foreach (GoToCommandConfiguation command in GetCommands(false, solutionOpen))
			{
				IGotoTarget commandTarget = GetCommand(command.Command, null);
				if (commandTarget != null)
				{
					yield return commandTarget;
				}
			}
			// Example: one controller-bound entry and two up-to-date controllers yield two
			// targets, each carrying its own controller.
			foreach (IDeviceController controller in GetDeviceControllers())
			{
				foreach (GoToCommandConfiguation controllerCommand in GetCommands(true, solutionOpen))
				{
					IGotoTarget controllerTarget = GetCommand(controllerCommand.Command, controller);
					if (controllerTarget != null)
					{
						yield return controllerTarget;
					}
				}
			}
		}

		private IGotoTarget GetCommand(string commandName, [CanBeNull] IDeviceController controller)
		{
			try
			{
				// Names the command manager does not know, and any thrown exception (logged), give
				// null, which Provide skips.
				if (commandManager.Contains(commandName))
				{
					CommandInfo commandInfo = commandManager.GetCommandInfo(commandName);
					return new CommandGotoTarget(GetDisplayName(commandInfo), commandInfo, commonResourceService)
					{
						Controller = controller
					};
				}
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
			}
			return null;
		}

		private IEnumerable<GoToCommandConfiguation> GetCommands(bool controllerDependent, bool solutionOpen)
		{
			// With no active workspace the name is empty, so usually only entries with no
			// workspace or "All" match.
			string workspace = (workspaceManagement.ActiveWorkspace == null) ? string.Empty : workspaceManagement.ActiveWorkspace.SystemName;
			foreach (GoToCommandConfiguation command in configuredCommands.Where((GoToCommandConfiguation c) => c.Workspace == null || c.Workspace.Equals("All") || c.Workspace.Equals(workspace)))
			{
				// Example: with the solution closed, a project-dependent entry is dropped, while
				// an entry that is not project-dependent still passes.
				if ((!command.ProjectDependant || solutionOpen) && command.ControllerDependant == controllerDependent)
				{
					yield return command;
				}
			}
		}

		private IEnumerable<IDeviceController> GetDeviceControllers()
		{
			// Controller-bound targets therefore appear only with an open solution and a cell,
			// whatever ProjectDependant says.
			if (!atomsServices.ObjectStore.Solution.IsOpen || atomsServices.TheCell == null)
			{
				return new List<IDeviceController>();
			}
			return atomsServices.TheCell.DeviceControllers.Where((IDeviceController c) => !c.IsOutOfDate);
		}

		private string GetDisplayName(CommandInfo commandInfo)
		{
			return commonResourceService.GetString(commandInfo.DisplayName);
		}

		private void LoadConfiguration(ISyritiaConfigurationService configuration)
		{
			// The as-cast yields null for any other result, which leaves the empty list in place.
			GoToCommandConfiguation[] commands = configuration.ReadConfiguration("BelneVel.GoTo.Commands") as GoToCommandConfiguation[];
			if (commands != null)
			{
				configuredCommands = new List<GoToCommandConfiguation>(commands);
			}
		}
	}


	[XmlRoot("Command")]
	public class GoToCommandConfiguation : SyritiaComponentConfigurationListItem
	{
		/// <summary>
		/// Same key that LoadConfiguration reads.
		/// </summary>
		public const string SectionName = "BelneVel.GoTo.Commands";

		[XmlAttribute("Name")]
		public string Command { get; set; }

		[XmlAttribute]
		public string Workspace { get; set; }

		[XmlAttribute]
		public bool ControllerDependant { get; set; }

		[XmlAttribute]
		public bool ProjectDependant { get; set; }
	}

}
