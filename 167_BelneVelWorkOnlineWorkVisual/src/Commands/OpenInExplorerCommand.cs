/*
 * Opens Windows Explorer for the selected tree nodes. Files are opened with /select, which
 * highlights each file in its folder. Directory and repository nodes open their folder. Any other
 * node whose parent is an existing directory opens that parent folder. The command is enabled only
 * when every selected node falls into one of these cases.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using Syritia.Components;
	using Properties;
	using WorkOnline.ViewModel;
	using WorkOnline.Contracts;

	public class OpenInExplorerCommand : TreeNodeCommand
	{
		public const string CommandName = "BelneVel.OpenInExplorer";

		public OpenInExplorerCommand(WorkOnlineWorkVisualComponent component)
			: base(component)
		{
			this.OriginalName = OpenInExplorerCommand.CommandName;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			var directories = new List<string>();
			var files = new List<string>();
			
			// The type checks are tried in order, and each node lands in at most one list.
			foreach (var node in RepositoryTree.SelectedNodes)
			{
				if (node is ExistingDirectoryViewModel)
				{
					var viewModel = (ExistingDirectoryViewModel)node;
					directories.Add(viewModel.Directory.FullPath);
				}
				else if (node is ExistingFileViewModel)
				{
					var viewModel = (ExistingFileViewModel)node;
					files.Add(viewModel.File.FullPath);
				}
				else if (node is RepositoryViewModel)
				{
					var viewModel = (RepositoryViewModel)node;
					directories.Add(viewModel.FileRepository.RootPath);
				}
				else if (node.Parent is ExistingDirectoryViewModel)
				{
					var viewModel = (ExistingDirectoryViewModel)node.Parent;
					directories.Add(viewModel.Directory.FullPath);
				}
			}

			// The first launch that throws stops the remaining launches, and its message is shown
			// in an error box.
			try
			{
				foreach (var path in files)
				{
					Process.Start("explorer.exe", $"/select, \"{path}\"");
				}

				foreach (var path in directories)
				{
					// Directories that no longer exist on disk are skipped without notice. File
					// paths are not checked.
					if (System.IO.Directory.Exists(path))
					{
						Process.Start(new ProcessStartInfo
						{
							FileName = "explorer.exe",
							Arguments = $"\"{path}\"",
							UseShellExecute = true
						});
					}
				}
			}
			catch (Exception exception)
			{
				this.Component.WorkOnlineFactory.CreateMessageBox().Show(exception.Message, MessageType.Error);
			}
		}

		protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
		{
			// An empty selection leaves the command enabled.
			foreach (var node in RepositoryTree.SelectedNodes)
			{
				if (!(node is ExistingDirectoryViewModel) &&
					!(node is RepositoryViewModel) &&
					!(node is ExistingFileViewModel) &&
					!(node.Parent is ExistingDirectoryViewModel))
				{
					return CommandStates.Disabled;
				}
			}
			return CommandStates.Enabled;
		}
	}
}
