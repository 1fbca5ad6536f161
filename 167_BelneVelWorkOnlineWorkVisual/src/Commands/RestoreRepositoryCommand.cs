/*
 * Restores a file repository from its sync target, overwriting local changes after an optional
 * user confirmation. OnExecute resolves the repository from the command context, reads an optional
 * RestoreRepositoryCommandParameter, asks before overwriting local modifications, and then runs a
 * refresh-all sync either in a modal progress dialog or on a BackgroundWorker with status-bar
 * progress. Both paths build the same operation through GetSyncOperation, which stores the
 * refreshed elements in the syncedElements field. FinishSyncAllOperation then reads that field to
 * raise the download-finished event, or shows the error, so it must run only after the operation
 * that filled the field.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using Syritia.Components;
    using AtomsServices;
    using AtomsServices.Commands;
    using AtomsServices.Commands.Parameters;
    using CoreUtil.Logging;
    using WorkOnline.Connections;
    using WorkOnline.Contracts;
    using WorkOnline.Synchronization;
    using WorkVisualCommonUI.Progress;
    using JetBrains.Annotations;

    /// <summary>
    /// Can be used to restore the current file repositories state.
    /// </summary>
    public class RestoreRepositoryCommand : SyncCommand
    {
        /// <summary>
        /// Defines the OriginalName of this command.
        /// </summary>
        public const string CommandName = "BelneVel.RestoreRepository";

        /// <summary>
        /// Holds the result of the most recent RefreshAll run by this instance, including elements
        /// whose Error is set; it is written by the sync operation and read by
        /// FinishSyncAllOperation.
        /// </summary>
        private IList<SyncElementBase> syncedElements;

        public RestoreRepositoryCommand(WorkOnlineWorkVisualComponent component)
            : base(component)
        {
            this.OriginalName = CommandName;
        }

        /// <summary>
        /// Resolves the repository in three tiers: first a path provider whose path maps to a
        /// managed repository, then the context itself as a repository, then the first repository
        /// from the selected items; null means none of them produced one.
        /// </summary>
        protected IFileRepository GetRepository(object context)
        {
            IFileRepository repository;

            {
                var repositoryPathProvider = context as IFilePathProvider;

                if (repositoryPathProvider != null
                    && repositoryPathProvider.Path != null)
                {
                    // A path that the repository manager does not resolve falls through to the
                    // later tiers instead of ending the lookup with null.
                    repository = this.Component.RepositoryManager.GetRepository(repositoryPathProvider.Path);

                    if (repository != null)
                    {
                        return repository;
                    }
                }
            }

            repository = context as IFileRepository;

            if (repository != null)
            {
                return repository;
            }

            // An empty selection yields null through FirstOrDefault, which OnExecute treats as
            // nothing to restore.
            return base.GetFileRepositoryFromSelectedItems(context).FirstOrDefault();
        }

        protected override void OnExecute(
            object context,
            params object[] parameters)
        {
            IMessageBox messageBox = this.Component.WorkOnlineFactory.CreateMessageBox();

            RestoreRepositoryCommandParameter commandParameter = this.ParseCommandParameter(parameters);

            IFileRepository repository;

            try
            {
                // A SynchronizationException raised while resolving the repository is reported
                // with the too-many-targets message and ends the command before anything is
                // synced.
                repository = this.GetRepository(context);
            }
            catch (SynchronizationException ex)
            {
                Component.TraceLogger.Error(ex.ToString());
                messageBox.Show(
                    Properties.Resources.LoadRepositoryFilesTooManyTargetsError,
                    Properties.Resources.RestoreRepositoryCommand,
                    MessageType.Error);

                return;
            }

            if (repository == null)
            {
                return;
            }

            // Confirmation is requested only when the repository has local changes and the
            // parameter asks for it; with WithConfirmation false, local changes are overwritten
            // without a prompt.
            if (this.HasLocalChanges(repository))
            {
                if (commandParameter.WithConfirmation)
                {
                    var result = messageBox.Show(
                        Properties.Resources.LocalChangesLostWarning,
                        Properties.Resources.RestoreRepositoryCommand,
                        MessageType.Question,
                        MessageButton.YesNo,
                        "LocalChangesLostWarning");

                    // Any answer other than Yes cancels the restore before any sync is started.
                    if (result != MessageResult.Yes)
                    {
                        return;
                    }
                }
            }

            try
            {
                // The sync operation itself catches its exceptions and returns them in a
                // ProgressResult, so these handlers see only exceptions raised while starting or
                // running the progress reporter; in the silent path, failures arrive later in the
                // worker's completion handler.
                this.SyncAll(repository, commandParameter.SilentProgress, commandParameter.ProgressTitle);                
            }
            catch (TargetNotReachableException ex)
            {
                messageBox.Show(ex.Message, Properties.Resources.RestoreRepositoryCommand, MessageType.Information, MessageButton.Ok, "RestoreRepositoryError");
            }
            catch (SynchronizationException ex)
            {
                messageBox.Show(ex.Message, Properties.Resources.RestoreRepositoryCommand, MessageType.Information, MessageButton.Ok, "RestoreRepositoryError");
            }
        }

        /// <summary>
        /// Maps each refreshed element to a SyncElement carrying the repository file's full path
        /// and its type, marked successful when its Error is null; a null sequence yields an empty
        /// list.
        /// </summary>
        private static IList<SyncElement> CreateElements(
            IFileRepository repository,
            IEnumerable<SyncElementBase> syncedElements)
        {
            var retList = new List<SyncElement>();

            if (syncedElements == null)
            {
                return retList;
            }

            foreach (SyncElementBase element in syncedElements)
            {
                IFile file = repository.GetFile(element.Path);

                retList.Add(
                    new SyncElement
                    {
                        LocalPath = file.FullPath,
                        Successfull = element.Error == null,
                        Type = element.Type
                    });
            }

            return retList;
        }

        /// <summary>
        /// Builds the failure text as the resource message, an empty line, then one "- path" line
        /// per element; for example, failures on a.src and b.dat give the heading, a blank line and
        /// two dash lines.
        /// </summary>
        private string CreateError(IEnumerable<SyncElementBase> failedElements)
        {
            StringBuilder sb = new StringBuilder(Properties.Resources.RestoringFailed);

            sb.AppendLine();
            sb.AppendLine();

            foreach (SyncElementBase element in failedElements)
            {
                sb.AppendFormat("- {0}", element.Path);
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Raises download-finished in both branches, carrying the error on failure and the
        /// converted elements on success, so listeners are notified either way.
        /// </summary>
        private void FinishSyncAllOperation(IFileRepository repository, ProgressResult result)
        {
            if (result.OperationFailed)
            {
                this.Component.SyncService.RaiseDownloadFinished(
                    new SynchronizationEventArgs(repository)
                    {
                        Error = result.Error
                    });
                this.Component.WorkOnlineFactory.CreateMessageBox().Show(
                    result.Error.Message,
                    Properties.Resources.RestoringFailedTitle,
                    MessageType.Error,
                    MessageButton.Ok,
                    "RestoreRepositoryError");
            }
            else
            {
                this.Component.SyncService.RaiseDownloadFinished(
                    new SynchronizationEventArgs(repository)
                    {
                        Elements = CreateElements(repository, this.syncedElements)
                    });
            }
        }

        /// <summary>
        /// The returned closure ignores its reporter argument r and reports through adapter, which
        /// wraps the reporter that runs it. Exceptions, including the one raised for failed
        /// elements, are logged and returned as Error with Cancelled false rather than thrown.
        /// </summary>
        private Func<IProgressReporter, ProgressResult> GetSyncOperation(
            IFileRepository fileRepository,
            ProgressAdapter adapter)
        {
            return r =>
            {
                try
                {
                    ISyncManager service = fileRepository.GetService<ISyncManager>();

                    // In the status-bar path this write happens on the worker thread and is read
                    // later in the completion handler.
                    this.syncedElements = service.RefreshAll(fileRepository, adapter);

                    var failedElements = this.syncedElements.Where(e => e.Error != null).ToList();

                    if (failedElements.Any())
                    {
                        // Thrown only to reach the catch below, which turns it into the result's
                        // Error; syncedElements still keeps the complete list.
                        throw new SynchronizationException(this.CreateError(failedElements));
                    }

                    // Cancellation is taken from the adapter, which sees the cancel request of the
                    // wrapped reporter.
                    return new ProgressResult { Cancelled = adapter.Canceled };
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);

                    return new ProgressResult { Cancelled = false, Error = ex };
                }
            };
        }

        /// <summary>
        /// Local changes exist when any descendant of the modification tree's root has a type other
        /// than Unknown; a repository without that service counts as unchanged.
        /// </summary>
        private bool HasLocalChanges(IFileRepository syncData)
        {
            IModificationTree modificationTree =
                (IModificationTree)syncData.GetService(typeof(IModificationTree));

            if (modificationTree == null)
            {
                return false;
            }

            return modificationTree.RootModification.Descendants.Any(m => m.Type != ModificationType.Unknown);
        }

        /// <summary>
        /// The defaults are confirmation on and modal progress. Only the first
        /// RestoreRepositoryCommandParameter among the parameters is used, and objects of other
        /// types are ignored.
        /// </summary>
        [NotNull]
        private RestoreRepositoryCommandParameter ParseCommandParameter(params object[] parameters)
        {
            // defaults
            var parameter = new RestoreRepositoryCommandParameter(withConfirmation: true, silentProgress: false);
            if (parameters == null || parameters.Length == 0)
            {
                return parameter;
            }

            return parameters.OfType<RestoreRepositoryCommandParameter>().FirstOrDefault() ?? parameter;
        }

        /// <summary>
        /// Silent progress runs in the background and returns at once, while the other path
        /// finishes inside this call.
        /// </summary>
        private void SyncAll(IFileRepository repository, bool silentProgress, string progressTitle)
        {
            if (silentProgress)
            {
                this.SyncAllWithStatusBarProgress(repository, progressTitle);
            }
            else
            {
                this.SyncAllWithModalProgress(repository, progressTitle);
            } 
        }

        private void SyncAllWithModalProgress(IFileRepository repository, string progressTitle)
        {
            ModalProgressReporter reporter = new ModalProgressReporter(
                progressTitle ?? Properties.Resources.Restoring,
                new ProgressDialogSettings
                {
                    ShowCancelButton = true
                });

            ProgressAdapter adapter = new ProgressAdapter(reporter);

            Func<IProgressReporter, ProgressResult> operation = this.GetSyncOperation(repository, adapter);

            // FinishSyncAllOperation runs only after Execute has returned the operation's result.
            ProgressResult result = reporter.Execute(operation);

            this.FinishSyncAllOperation(repository, result);
        }

        /// <summary>
        /// Runs the operation on a BackgroundWorker, so this method returns before the sync ends;
        /// the completion handler disposes the reporter and then finishes the operation.
        /// </summary>
        private void SyncAllWithStatusBarProgress(IFileRepository fileRepository, string progressTitle)
        {
            var title = progressTitle ?? Properties.Resources.RestoringStatusBarProgress;

            var reporter = new StatusBarProgressReporter(title, false);

            ProgressAdapter adapter = new ProgressAdapter(reporter);

            var worker = new BackgroundWorker();

            var operation = this.GetSyncOperation(fileRepository, adapter);

            worker.DoWork += (s, e) =>
            {
                e.Result = operation(reporter);
            };

            worker.RunWorkerCompleted += (s, e) =>
            {
                // The operation normally returns a ProgressResult; this fallback wraps e.Error and
                // e.Result when DoWork produced something else.
                var result = e.Result as ProgressResult;

                if (result == null)
                {
                    result = new ProgressResult { Error = e.Error, Result = e.Result };
                }

                // Keeps a cancellation reported by either the adapter or the worker.
                result.Cancelled = result.Cancelled || e.Cancelled;

                // The status-bar reporter is disposed before finishing, so its progress ends
                // before any error box appears.
                reporter.Dispose();

                this.FinishSyncAllOperation(fileRepository, result);
            };

            worker.RunWorkerAsync();
        }
    }
}
