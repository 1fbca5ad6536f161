/*
 * Tree command that creates a new subfolder inside the one selected accessible directory node. It
 * then puts the matching new tree node into rename mode. The event handler is attached before the
 * folder is created on disk, so it catches the node the tree adds for that folder.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.IO;
	using System.Linq;
	using Syritia.Components;
	using CoreUtil.ExtensionMethods;
	using AtomsServices.ExtensionMethods.DotNet;
	using ViewModel;
	using WorkOnline.Contracts;
	using WorkOnline.ViewModel;

	public class CreateDirectoryCommand : TreeNodeCommand
	{
		public CreateDirectoryCommand(WorkOnlineWorkVisualComponent component)
			: base(component)
		{
			this.OriginalName = "BelneVel.CreateDirectory";
		}

		/// <summary>
		/// Enabled only when all four checks pass: a tree exists, exactly one node is selected,
		/// that node is an accessible existing directory, and no debugger is attached.
		/// </summary>
		protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
		{
			if (RepositoryTree == null)
			{
				return CommandStates.Disabled;
			}

			if (RepositoryTree.SelectedNodes.Count() != 1)
			{
				return CommandStates.Disabled;
			}

			var directoryViewModel = RepositoryTree.SelectedNode as ExistingDirectoryViewModel;

			if (directoryViewModel == null || directoryViewModel.IsAccessible == false)
			{
				return CommandStates.Disabled;
			}

			if (IsDebuggerAttached())
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			if (RepositoryTree == null)
			{
				return;
			}

			var directoryViewModel = RepositoryTree.SelectedNode as ExistingDirectoryViewModel;

			if (directoryViewModel == null)
			{
				return;
			}

			// The node is expanded so that its children are listed and the node for the new folder
			// can appear in Children.
			directoryViewModel.IsExpanded = true;

			// This must be subscribed before the directory is created, or the Add notification for
			// the new node could be missed.
			directoryViewModel.Children.CollectionChanged += this.OnChildrenChanged;

			// The unique name is derived from the names of the directory's current subfolders on
			// disk and the default new-folder name from resources.
			var newDirectoryName = Directory.GetDirectories(directoryViewModel.Directory.FullPath)
											.Select(Path.GetFileName)
											.GetUniqueName(Properties.Resources.NewDirectoryName);

			try
			{
				Directory.CreateDirectory(Path.Combine(directoryViewModel.Directory.FullPath, newDirectoryName));
			}
			catch (PathTooLongException exception)
			{
				this.Component.TraceLogger.Error("Creating the directory failed.");
				this.Component.TraceLogger.Error(exception.ToString());

				var message = string.Format(
					Properties.Resources.CreateDirectoryError,
					newDirectoryName);

				this.Component.WorkOnlineFactory.CreateMessageBox().Show(message, MessageType.Error);
			}
		}

		/// <summary>
		/// One-shot handler that detaches itself on the first change of any kind. If that first
		/// change is not an Add that contains a DirectoryViewModel, no node is put into editing.
		/// </summary>
		private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			((ObservableCollection<NodeViewModel>)sender).CollectionChanged -= this.OnChildrenChanged;

			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				var newDirectory = e.NewItems.OfType<DirectoryViewModel>().FirstOrDefault();

				if (newDirectory != null)
				{
					newDirectory.IsEditing = true;
				}
			}
		}
	}
}
