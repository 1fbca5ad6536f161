/*
 * Deletes repositories from the tree after the user confirms. The selected repository view models
 * are removed first. Then each repository is deleted through the repository manager, by the names
 * passed as string parameters or, if there are none, the names of the selected repository nodes.
 * Failures for one repository are logged and reported without stopping the rest. Any other failure
 * is only traced.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Syritia.Components;
	using AtomsServices;
	using WorkOnlineWorkVisual;
	using ViewModel;
	using WorkOnline.Contracts;
	using WorkOnline.ViewModel;
	using Properties;

	public class DeleteRepositoryCommand : TreeNodeCommand
	{
		public DeleteRepositoryCommand(WorkOnlineWorkVisualComponent component)
			: base(component)
		{
			this.OriginalName = "BelneVel.DeleteRepository";
		}

		protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
		{
			// Only the primary selected node is tested here. Execution acts on every selected node
			// that is a repository.
			return RepositoryTree.SelectedNode is RepositoryViewModel ? CommandStates.Enabled : CommandStates.Disabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			try
			{
				// The list is materialized so that the confirmation text and the reverse-order
				// deletions work on one fixed set.
				var viewModels = RepositoryTree.SelectedNodes.OfType<RepositoryViewModel>().ToList();

				if (UserAgreementDenied(viewModels))
				{
					return;
				}

				// Iterates from the last index down to zero.
				for (var x = viewModels.Count - 1; x >= 0; --x)
				{
					viewModels[x].Delete();
				}

				// ToArray fixes the set of names before any deletion begins. If parameters are
				// non-empty but hold no strings, no repository is deleted by name.
				foreach (var repositoryName in GetRepositories(parameters).ToArray())
				{
					try
					{
						this.Component.RepositoryManager.DeleteRepository(repositoryName);
						this.Component.UIFramework.SelectedObject = null;
					}
					catch (Exception exception)
					{
						this.Component.TraceLogger.Error("Deleting the repository '{0}' failed", repositoryName);
						this.Component.TraceLogger.Error(exception.ToString());
						this.Component.MessageLogger.AddError("DeletingRepositoryFailed", repositoryName);
					}
				}
			}
			catch (Exception exception)
			{
				this.Component.TraceLogger.Error(exception.ToString());
			}
		}

		/// <summary>
		/// Returns true when the user declines. With exactly one repository the question names it.
		/// Any other count, including zero, uses the question that shows the count.
		/// </summary>
		private bool UserAgreementDenied(List<RepositoryViewModel> viewModels)
		{
			if (viewModels.Count == 1)
			{
				if (this.Component.WorkOnlineFactory.CreateMessageBox()
					.Show(
						string.Format(Properties.Resources.DeleteSingleRepositoryQuestion, viewModels[0].DisplayName),
						MessageType.Question) == false)
				{
					return true;
				}
			}
			else
			{
				if (this.Component.WorkOnlineFactory.CreateMessageBox()
					.Show(
						string.Format(Properties.Resources.DeleteMultipleRepositoryQuestion, viewModels.Count),
						MessageType.Question)
					== false)
				{
					return true;
				}
			}

			return false;
		}

		private IEnumerable<string> GetRepositories(object[] parameters)
		{
			if (parameters != null && parameters.Length > 0)
			{
				return parameters.OfType<string>();
			}

			return RepositoryTree.SelectedNodes.OfType<RepositoryViewModel>().Select(r => r.FileRepository.Name);
		}
	}
}
