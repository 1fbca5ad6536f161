/*
 * Loads an unloaded repository node. The node's device info is captured, the node is removed from
 * the tree, and the component is asked to open a controller connection for that device.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using System;
	using System.Linq;
	using Syritia.Components;
	using AtomsServices;
	using Contracts.DeviceInfoService;
	using WorkOnlineWorkVisual.ViewModel;

	public class LoadRepositoryCommand : TreeNodeCommand
	{
		public const string CommandName = "BelneVel.LoadRepository";

		public LoadRepositoryCommand(WorkOnlineWorkVisualComponent component)
			: base(component)
		{
			this.OriginalName = LoadRepositoryCommand.CommandName;
		}

		/// <summary>
		/// Enabled only when the selection holds exactly one node and it is an unloaded repository.
		/// </summary>
		protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
		{
			if (RepositoryTree.SelectedNodes.Count() != 1)
			{
				return CommandStates.Disabled;
			}

			if (RepositoryTree.SelectedNode is UnloadedRepositoryViewModel)
			{
				return CommandStates.Enabled;
			}

			return CommandStates.Disabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			var unloadedRepository = this.Component.RepositoryTree.SelectedNode as UnloadedRepositoryViewModel;

			if (unloadedRepository != null)
			{
				// The device info is read before Remove so that it is still held after the node
				// leaves the tree.
				FullDeviceInfo deviceInfo = unloadedRepository.DeviceInfo;
				unloadedRepository.Remove();

				this.Component.CreateKrcConnection(deviceInfo);
			}
		}
	}
}
