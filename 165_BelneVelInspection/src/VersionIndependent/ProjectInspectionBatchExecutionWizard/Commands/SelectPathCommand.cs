using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;


namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Commands
{
	/// <summary>
	/// Command to select path of report or project folder.
	/// </summary>
	public class SelectPathCommand : TypedCommandBase<FolderSelection>
	{
		/// <summary>
		/// The batch execution configuration view model.
		/// </summary>
		private readonly Lazy<IBatchExecutionConfigurationViewModel> batchExecutionConfigurationViewModelLazy;

		/// <summary>
		/// The folder browser dialog.
		/// </summary>
		private readonly IFolderBrowserDialog folderBrowserDialog;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectPathCommand" /> class.
		/// </summary>
		/// <param name="batchExecutionConfigurationViewModelLazy">The batch execution configuration view model lazy.</param>
		/// <param name="folderBrowserDialog">The folder browser dialog.</param>
		public SelectPathCommand(
			[NotNull] Lazy<IBatchExecutionConfigurationViewModel> batchExecutionConfigurationViewModelLazy,
			[NotNull] IFolderBrowserDialog folderBrowserDialog)
		{
			// Fields are assigned before the null checks; a throw still leaves no usable instance,
			// since construction fails.
			this.batchExecutionConfigurationViewModelLazy = batchExecutionConfigurationViewModelLazy;
			this.folderBrowserDialog = folderBrowserDialog;

			if (batchExecutionConfigurationViewModelLazy == null)
			{
				throw new ArgumentNullException(nameof(batchExecutionConfigurationViewModelLazy));
			}

			if (folderBrowserDialog == null)
			{
				throw new ArgumentNullException(nameof(folderBrowserDialog));
			}
		}

		/// <summary>
		/// Determines whether this command can be executed.
		/// </summary>
		/// <param name="parameter">The selection of the folder.</param>
		/// <returns>
		/// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanExecute(FolderSelection parameter)
		{
			// Only the configuration view model's presence matters; the folder selection value is
			// not checked here.
			return this.batchExecutionConfigurationViewModelLazy.Value != null;
		}

		/// <summary>
		/// Executes the specified parameter.
		/// </summary>
		/// <param name="parameter">The selection of the folder.</param>
		public override void Execute(FolderSelection parameter)
		{
			var batchExecutionConfigurationViewModel = this.batchExecutionConfigurationViewModelLazy.Value;

			// The dialog is preloaded with the current folder so that it opens there; an unknown
			// selection throws before any dialog is shown.
			switch (parameter)
			{
				case FolderSelection.ReportFolder:
					this.folderBrowserDialog.Description =
						Resources.FolderBrowserDialogReportFolderDescription;
					this.folderBrowserDialog.SelectedPath =
						batchExecutionConfigurationViewModel.ReportFolder;
					break;
				case FolderSelection.ProjectFolder:
					this.folderBrowserDialog.Description =
						Resources.FolderBrowserDialogProjectFolderDescription;
					this.folderBrowserDialog.SelectedPath =
						batchExecutionConfigurationViewModel.ProjectFolder;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(parameter), parameter, null);
			}

			// Cancelling the dialog leaves the configured folder unchanged.
			if (this.folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// Repeats the first switch because the selection decides which property receives
				// the result.
				switch (parameter)
				{
					case FolderSelection.ReportFolder:
						{
							batchExecutionConfigurationViewModel.ReportFolder = this.folderBrowserDialog.SelectedPath;
							break;
						}

					case FolderSelection.ProjectFolder:
						batchExecutionConfigurationViewModel.ProjectFolder = this.folderBrowserDialog.SelectedPath;
						break;

					default:
						throw new ArgumentOutOfRangeException(nameof(parameter), parameter, null);
				}
			}
		}
	}
}
