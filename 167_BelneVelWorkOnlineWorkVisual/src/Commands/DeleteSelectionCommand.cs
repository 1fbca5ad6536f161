/*
 * Deletes the selected repository tree nodes through RepositoryTreeUtil, then moves focus to a
 * sensible neighbour. Subclasses change only Delete. Failures are logged and shown in a message
 * box, and they do not stop the focus step.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using System;
	using System.Linq;
	using Syritia.Components;
	using ViewModel;
	using WorkOnline;
	using WorkOnline.Contracts;
	using WorkOnline.ViewModel;

	public class DeleteSelectionCommand : TreeNodeCommand
	{
		public DeleteSelectionCommand(WorkOnlineWorkVisualComponent component)
			: base(component)
		{
			this.OriginalName = "BelneVel.DeleteSelection";
		}

		protected virtual void Delete()
		{
			var nodesToDelete = RepositoryTree.SelectedNodes.ToList();
			// The false argument is the flag that MoveSelectionToRecycleBinCommand sets to true.
			RepositoryTreeUtil.DeleteSelection(nodesToDelete, false, this.Component.WorkOnlineFactory.CreateMessageBox());
		}

		protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
		{
			if (RepositoryTree == null)
			{
				return CommandStates.Disabled;
			}

			// All returns true for an empty selection, so the command is enabled when nothing is
			// selected.
			if (RepositoryTree.SelectedNodes.All(n => n.CanDelete()) == false)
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

			try
			{
				this.Delete();
			}
			catch (Exception exception)
			{
				this.Component.TraceLogger.Error("Error while deleting the selected repository tree nodes.");
				this.Component.TraceLogger.Error(exception.ToString());

				this.Component.WorkOnlineFactory.CreateMessageBox().Show(Properties.Resources.DeleteErrorHeader, MessageType.Error);
			}

			// The first node still in the selection after deletion is used as the anchor. If
			// nothing is selected, focus is left unchanged.
			var firstNode = RepositoryTree.SelectedNodes.FirstOrDefault();

			if (firstNode == null)
			{
				return;
			}

			var objectToSelect = this.GetObjectToSelectAfterDeletion(firstNode);

			if (objectToSelect != null)
			{
				RepositoryTree.FocusAndSelect(objectToSelect);
			}
		}

		/// <summary>
		/// Prefers the next deletable sibling, then the previous one, then the parent. Example:
		/// with children [A, B, C] and anchor B, C is chosen if C can be deleted. Otherwise A is
		/// chosen if A can be deleted, and otherwise the parent. If the anchor is no longer among
		/// its parent's children, IndexOf gives -1: the forward scan starts at 0 and the backward
		/// scan does not run.
		/// </summary>
		private NodeViewModel GetObjectToSelectAfterDeletion(NodeViewModel viewModel)
		{
			var parentViewModel = viewModel.Parent;

			if (parentViewModel == null)
			{
				return null;
			}

			var index = parentViewModel.Children.IndexOf(viewModel);

			for (var i = index + 1; i < parentViewModel.Children.Count; ++i)
			{
				if (parentViewModel.Children[i].CanDelete())
				{
					return parentViewModel.Children[i];
				}
			}

			for (var i = index - 1; i >= 0; --i)
			{
				if (parentViewModel.Children[i].CanDelete())
				{
					return parentViewModel.Children[i];
				}
			}

			return parentViewModel;
		}
	}
}
