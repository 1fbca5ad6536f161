/*
 * Runs a download into a repository through a modal synchronize dialog. Sync data is gathered from
 * the context, and the repository's sync manager builds a download job from the current context
 * modifications. The dialog is then shown with repository events suspended. On success the tree is
 * refreshed and a download-finished event is raised with the synchronized elements. Errors while
 * gathering data or building the job are shown in a message box and end the command.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Syritia.Components;
    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands.Parameters;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.CoreUtil;
    using BelneVel.WorkOnline;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Repository;
    using BelneVel.WorkOnline.Synchronization;
    using BelneVel.WorkOnline.View;
    using BelneVel.WorkOnline.ViewModel;
    using BelneVel.WorkOnlineWorkVisual.Properties;

    public class DownloadCommand : SyncCommand
    {
        public DownloadCommand(WorkOnlineWorkVisualComponent component) : base(component)
        {
            OriginalName = "BelneVel.DownloadRepositoryItems";
        }


        protected override void OnExecute(object context, params object[] parameters)
        {
            var commandParameters = GetCommandParameters(parameters);

            try
            {
                // A SynchronizationException here is logged to the trace output and shown as the
                // too-many-targets message before returning.
                SyncData = GetSyncData(context);
            }
            catch (SynchronizationException ex)
            {
                Component.TraceLogger.Error(ex.ToString());
                Component.WorkOnlineFactory.CreateMessageBox().Show(Resources.LoadRepositoryFilesTooManyTargetsError, Resources.LoadRepositoryFiles, MessageType.Information);
                return;
            }

            // Null or incomplete sync data ends the command without any message.
            if (SyncData == null || !SyncData.IsComplete())
            {
                return;
            }

            var syncManager = SyncData.Repository.GetService<ISyncManager>();

            SyncJob syncJob;            
            try
            {
                syncJob = syncManager.CreateDownloadSyncJob(SyncData.Repository, SyncData.CurrentContextModifications);
            }
            catch (WorkOnline.Connections.TargetNotReachableException ex)
            {
                Component.WorkOnlineFactory.CreateMessageBox().Show(ex.Message, Resources.LoadRepositoryFiles, MessageType.Error);
                return;
            }
            catch (SynchronizationException ex)
            {
                Component.WorkOnlineFactory.CreateMessageBox().Show(ex.Message, Resources.LoadRepositoryFiles, MessageType.Error);
                return;
            }

            var downloadSucceeded = false;
            var downloadCanceled = false;
            try
            {
                // When the sync service reports a cancel, the command returns before any dialog is
                // created, but the finally blocks below still run.
                downloadCanceled = Component.SyncService.DownloadCanceled();
                if (downloadCanceled)
                {
                    return;
                }

                var dialog = new SynchronizeDialog(Resources.Download, commandParameters.SourceDescription, commandParameters.TargetDescription, syncJob, Component.WorkOnlineFactory.CreateMessageBox());
                dialog.ContextMenuOpening += OnContextMenuRequired;

                // Events stay suspended for the whole time the dialog is open and are resumed in
                // the innermost finally.
                SyncData.Repository.SuspendEvents(SuspendFlags.All);
                SetActiveFrameworkWindow(dialog);
                // GetValueOrDefault turns a null dialog result into false, so closing the dialog
                // without a result counts as not succeeded.
                downloadSucceeded = TheApplication.ShowWpfDialog(dialog).GetValueOrDefault();
                if (downloadSucceeded)
                {
                    RepositoryTree?.Refresh();
                }

                dialog.ContextMenuOpening -= OnContextMenuRequired;

                // With ThrowOnCancel set, an unsuccessful dialog reaches the caller as
                // OperationCanceledException; the finally blocks still dispose the job and resume
                // events.
                if (!downloadSucceeded && commandParameters.ThrowOnCancel)
                {
                    throw new OperationCanceledException();
                }
            }
            finally
            {
                try
                {
                    // The finished event is raised only for a completed, non-canceled download. It
                    // sits in its own try so that a failure while raising it still lets the job be
                    // disposed and events resumed.
                    if (!downloadCanceled && downloadSucceeded)
                    {
                        var elements = CreateSyncElements(syncJob);
                        Component.SyncService.RaiseDownloadFinished(new SynchronizationEventArgs(SyncData.Repository) { Elements = elements });
                    }
                }
                finally
                {
                    syncJob.Dispose();
                    SyncData.Repository.ResumeEvents(SuspendFlags.All);
                }
            }
        }
    }
}
