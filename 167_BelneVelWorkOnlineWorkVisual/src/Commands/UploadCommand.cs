// ReSharper disable once CheckNamespace
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.Linq;
    using Syritia.Components;
    using AtomsServices;
    using AtomsServices.Commands.Parameters;
    using CoreUtil.Windows;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.WorkOnline.ViewModel;
    using JetBrains.Annotations;
    using WorkOnline.Contracts;
    using WorkOnline.Synchronization;
    using WorkOnline.View;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Path = System.IO.Path;
    using WorkVisualCommonUI.Progress;
    using AFApplicationCore;

    /// <summary>
    /// Defines the command that allows the user to upload a synchronized file repository.
    /// </summary>
    public class UploadCommand : SyncCommand
    {
        /// <summary>
        /// Defines the OriginalName of this command.
        /// </summary>
        public const string CommandName = "BelneVel.UploadRepositoryItems";

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadCommand"/> class.
        /// </summary>
        /// <param name="component">The component that handles this command.</param>
        public UploadCommand(WorkOnlineWorkVisualComponent component)
            : base(component)
        {
            this.OriginalName = CommandName;
        }

        #region overrides

        /// <summary>
        /// The repository-relative path is expanded to an absolute path. The view model becomes the
        /// window context, so the wrapped dialog command runs against this sync job.
        /// </summary>
        protected virtual ICommand CreateDiffCommand(SyncJobViewModel model, string path)
        {
            var fullPath = KnownMirrors.ExpandToAbsolutePath(this.SyncData.Repository.RootPath, path);

            return new WpfCommand(
                new CompareQuickCommandDialog(this.Component, "WorkOnline.DiffComponent.CompareWith"))
                   {
                       WindowContext = model,
                       CommandParameters = new object[] { fullPath }
                   };
        }

        protected virtual ICommand CreateMergeConflictCommand(SyncJobViewModel model, string path)
        {
            var fullPath = KnownMirrors.ExpandToAbsolutePath(this.SyncData.Repository.RootPath, path);

            return new WpfCommand(
                new MergeQuickCommandDialog(this.Component, "WorkOnline.DiffComponent.MergeWith"))
                   {
                       WindowContext = model,
                       CommandParameters = new object[] { fullPath }
                   };
        }

        /// <summary>
        /// Executes this <see cref="UploadCommand"/> instance.
        /// </summary>
        /// <param name="context">The context in which this <see cref="Command"/> should be executed.</param>
        /// <param name="parameters">A list of arguments specific to this <see cref="Command"/> instance.</param>
        protected override void OnExecute(
            [CanBeNull] object context,
            [CanBeNull][ItemNotNull] params object[] parameters)
        {
            var ssp = GetCommandParameters(parameters);
            try
            {
                // Cancellation is checked before the sync data is gathered. A
                // SynchronizationException from GetSyncData is reported as too many targets.
                if (this.Component.SyncService.UploadCanceled())
                {
                    return;
                }
                this.SyncData = this.GetSyncData(context);
            }
            catch (SynchronizationException ex)
            {
                this.Component.TraceLogger.Error(ex.ToString());
                this.Component.WorkOnlineFactory.CreateMessageBox().Show(
                    Properties.Resources.UploadTooManyTargetsError,
                    Properties.Resources.Upload,
                    MessageType.Error);

                return;
            }

            bool diffCanceled = false;
            
            // Now that we know that there is a selected repository to sync with,
            // get the sync job for that repository as entered by the user.
            SyncJob sync = null;

            // Should we tell the synchronizer to persist the changes it made in the target repositories.
            // Note that even if this flag is true, we may not save the repository if an error occured.
            bool saveRepository = false;

            try
            {
                // Returning here still runs the finally block. Since sync is null and nothing was
                // saved, it does nothing.
                if (this.SyncData == null || !this.SyncData.IsComplete())
                {
                    return;
                }

                sync = this.SyncData.Repository.GetService<ISyncManager>().CreateUploadSyncJob(
                    this.SyncData.Repository,
                    this.SyncData.CurrentContextModifications,
                    this.SyncData.Modifications);

                var result = new SynchronizeDialog(Properties.Resources.Upload, ssp.SourceDescription, ssp.TargetDescription, sync, this.Component.WorkOnlineFactory.CreateMessageBox());
                // The context menu handler is attached for the dialog's lifetime and detached
                // after ShowWpfDialog returns.
                result.ContextMenuOpening += this.OnContextMenuRequired;

                var viewModel = (SyncJobViewModel)result.DataContext;
                viewModel.CreateMergeConflictCommand = this.CreateMergeConflictCommand;
                viewModel.CreateDiffConflictCommand = this.CreateDiffCommand;

                this.SetActiveFrameworkWindow(result);

                // Cancellation is checked again after the dialog is created but before it is
                // shown. Returning sets no save, so no finish event is raised.
                diffCanceled = Component.SyncService.UploadCanceled();

                if (diffCanceled)
                {
                    return;
                }

                // A null dialog result counts as cancel.
                saveRepository = TheApplication.ShowWpfDialog(result) ?? false;

                if (saveRepository)
                {
                    this.RefreshNodes();
                }

                result.ContextMenuOpening -= this.OnContextMenuRequired;

                // Callers that set ThrowOnCancel see a declined dialog as
                // OperationCanceledException. The finally block still disposes the job.
                if (!saveRepository && ssp.ThrowOnCancel)
                {
                    throw new OperationCanceledException();
                }
            }
            finally
            {
                // UploadFinished is raised only when the user confirmed and the upload was not
                // cancelled.
                if (!diffCanceled && saveRepository)
                {
                    var elements = CreateSyncElements(sync);
                    Component.SyncService.RaiseUploadFinished(new SynchronizationEventArgs(SyncData.Repository) { Elements = elements });
                }

                if (sync != null)
                {
                    // The job is disposed on a thread pool thread through the delegate's
                    // BeginInvoke, so the UI thread does not wait for it.
                    new Action(sync.Dispose).BeginInvoke(null, null);
                }
            } 
        }

        private void RefreshNodes()
        {
            if (RepositoryTree == null)
            {
                return;
            }

            // Nodes still in the Initial state are not refreshed.
            foreach (var node in RepositoryTree.AllNodes().Where(n => n.State != NodeState.Initial))
            {
                node.RefreshState();
            }
        }

        #endregion
    }
}
