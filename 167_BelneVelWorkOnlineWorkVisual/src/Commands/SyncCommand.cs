/*
 * Base class for synchronization commands on the repository tree. It builds a SyncData
 * (repository, modification tree, pending modifications and those in the current context) from a
 * tree container, a path provider or a repository context, and can wait until the
 * pending-modification count stops changing. Its command state is Enabled only when the selected
 * repository has no attached debugger and a single repository with an available active connection
 * target can be found. Derived commands set SyncData, then use it to turn a finished SyncJob into
 * SyncElement results and to publish the synchronize dialog as the focused framework window.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Controls;

    using Syritia.Components;

    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands.Parameters;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Synchronization;
    using BelneVel.WorkOnline.View;
    using BelneVel.WorkOnline.ViewModel;

    public abstract class SyncCommand : TreeNodeCommand
    {
        protected SyncCommand(WorkOnlineWorkVisualComponent component)
                : base(component)
        {
        }

        /// <summary>
        /// Set by derived commands; CreateSyncElements and SetActiveFrameworkWindow read its
        /// Repository, so it must be assigned before either is called.
        /// </summary>
        protected SyncData SyncData { get; set; }

        protected IList<SyncElement> CreateSyncElements(SyncJob syncJob)
        {

            var repo = this.SyncData.Repository;
            var elements = new List<SyncElement>();
            foreach (var syncItem in syncJob.SyncItems)
            {
                // A modified item is located by its current path and other items by their target
                // path; the relative path is then resolved to a full path through the repository's
                // directory or file lookup.
                string path = syncItem.Modification != null ? syncItem.Modification.CurrentPath : syncItem.TargetPath;
                if (syncItem.IsDirectory)
                {
                    path = repo.GetDirectory(path).FullPath;
                }
                else
                {
                    path = repo.GetFile(path).FullPath;
                }

                var element = new SyncElement
                {
                    Successfull = syncItem.SynchronizationResult == SyncResult.Success,
                    LocalPath = path,
                    Type = syncItem.IsDirectory ? ElementType.Directory : ElementType.File
                };
                elements.Add(element);
            }

            return elements;
        }

        /// <summary>
        /// Runs only after TreeNodeCommand.GetCommandState has passed its tree, node and workspace
        /// checks.
        /// </summary>
        protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
        {
            if (!this.IsDebuggerAttached())
            {
                // A path-provider context that maps to one repository is used first; otherwise the
                // tree selection is used, but only when it spans exactly one repository.
                var repository = this.GetUniqueFileRepository(context as IFilePathProvider);
                if (repository == null)
                {
                    var repositories = this.GetFileRepositoryFromSelectedItems(context);
                    if (repositories.Count == 1)
                    {
                        repository = repositories.First();
                    }
                }

                // The comparison with true also treats a missing active connection target as
                // unavailable.
                if (repository != null && repository.GetServiceSafe<IConnectionManager>().GetActiveConnectionTarget()?.IsAvailable == true)
                {
                    return CommandStates.Enabled;
                }
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// Reads the data, then repeatedly sleeps 200 ms and reads again until two consecutive
        /// reads have the same modification count; for counts 3, 5, 5 it returns after the third
        /// read and two sleeps. Only the counts are compared, and the calling thread is blocked
        /// while it waits.
        /// </summary>
        protected SyncData GetSyncData(object context)
        {
            var result = this.GetSyncDataInternal(context);
            var modificationCount = result.Modifications.Count;
            while (true)
            {
                Thread.Sleep(200);
                result = this.GetSyncDataInternal(context);
                if (modificationCount == result.Modifications.Count)
                {
                    break;
                }

                modificationCount = result.Modifications.Count;
            }

            return result;
        }

        /// <summary>
        /// If the path has no node in the repository tree, the result holds only the repository and
        /// null Modifications, so IsComplete returns false; otherwise Modifications holds just that
        /// file's modification.
        /// </summary>
        protected SyncData GetSyncDataFromPath(string path)
        {
            var repository = this.Component.RepositoryManager.GetRepository(path);
            var syncData = new SyncData(repository);
            if (this.RepositoryTree.FindNode(path) == null)
            {
                return syncData;
            }

            var modificationTree = (IModificationTree)repository.GetService(typeof(IModificationTree));
            syncData.ModificationTree = modificationTree;
            var file = repository.GetFile(path);
            syncData.Modifications = new System.Collections.ObjectModel.Collection<Modification>
            {
                modificationTree.GetModification(
                    file)
            };

            return syncData;
        }

        protected void OnContextMenuRequired(object sender, ContextMenuEventArgs e)
        {
            // The event is always marked handled, which stops the default context menu even when
            // nothing is selected.
            e.Handled = true;

            if (this.Component.UIFramework.SelectedObject != null)
            {
                this.Component.ContextMenuLoader.ShowSynchronizeDialogContextMenu();
            }
        }

        protected void SetActiveFrameworkWindow(SynchronizeDialog synchronizeDialog)
        {
            var syncDialogContainer = new SynchronizeDialogContainer
                                          {                                                  
                                              Control = synchronizeDialog.DataContext,
                                              WindowContext = "SynchronizeDialog",
                                              RepositoryPath = this.SyncData.Repository.RootPath
                                          };

            // Publishes the container through the UI framework context that holds the focused
            // framework window.
            this.Component.UIFramework.GetContext("Syritia.UIFramework.FocusedFrameworkWindow").Value = syncDialogContainer;
        }

        /// <summary>
        /// Contexts are tried in order: tree container, path provider, file repository; any other
        /// context yields null.
        /// </summary>
        private SyncData GetSyncDataInternal(object context)
        {
            if (context is RepositoryTreeContainer)
            {
                var currentContextViewModel = this.RepositoryTree.SelectedNodes.ToList();
                var repositories = this.GetFileRepositoryFromSelectedItems(context);
                // Synchronization works on one repository, so a selection that spans several
                // repositories throws.
                if (repositories.Count > 1)
                {
                    throw new SynchronizationException("More then one repository selected for synchronization.");
                }

                var sync = new SyncData(repositories.FirstOrDefault());
                sync.ModificationTree = sync.Repository.GetServiceSafe<IModificationTree>();
                // Pending modifications are all descendants of the root whose type is not None.
                sync.Modifications = sync.ModificationTree.RootModification.Descendants
                    .Where(m => m.Type != ModificationType.None).ToList();
                // The tree nodes selected at the start are converted into the modifications for
                // the current context.
                sync.CurrentContextModifications = currentContextViewModel.ToModifications();
                return sync;
            }

            var filePathProvider = context as IFilePathProvider;
            if (filePathProvider != null)
            {
                var fileRepository = this.Component.RepositoryManager.GetRepository(filePathProvider.Path);
                var syncData = new SyncData(fileRepository)
                    {
                       ModificationTree =
                           (IModificationTree)
                           fileRepository.GetService(typeof(IModificationTree))
                    };

                syncData.Modifications = syncData.ModificationTree.RootModification.Descendants.Where
                    (m => m.Type != ModificationType.None).ToList();

                // For a path-provider context, the current context is only the modification of the
                // provider's path.
                syncData.CurrentContextModifications = new System.Collections.ObjectModel.Collection<Modification>
                                                           {
                                                               syncData.ModificationTree.GetModification(
                                                                   fileRepository
                                                                    .GetFile(
                                                                   filePathProvider.Path))
                                                           };

                return syncData;
            }

            var repo = context as IFileRepository;
            if (repo != null)
            {
                var sD = new SyncData(repo)
                {
                    ModificationTree =
                        (IModificationTree)
                        repo.GetService(typeof(IModificationTree))
                };
                sD.Modifications = sD.ModificationTree.RootModification.Descendants.Where
                    (m => m.Type != ModificationType.None).ToList();
                // For a repository context, the current context is the same list instance as all
                // pending modifications.
                sD.CurrentContextModifications = sD.Modifications;
                return sD;
            }

            return null;
        }

        protected static SyncCommandParameters GetCommandParameters(params object[] parameters)
        {
            // The first SyncCommandParameters found among the arguments is used; without one, the
            // defaults apply.
            return parameters.OfType<SyncCommandParameters>().FirstOrDefault()
                   ?? SyncCommandParameters.Default();
        }
    }
}
