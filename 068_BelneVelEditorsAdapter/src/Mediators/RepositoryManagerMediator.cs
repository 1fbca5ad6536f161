/*
 * Keeps open editors and loaded KRL models in step with changes in the file repositories. Once
 * run, it listens to the repository manager for added and deleted repositories, and to each
 * repository for file deletions, file renames and directory renames; Dispose detaches the same
 * handlers. Deleting a file or a whole repository closes the editors concerned. A directory rename
 * rewrites the paths of editors and modules under the old directory, and a file rename renames the
 * matching module. Model updates are deferred through the model's loaded callback, and editor
 * updates go through the dispatcher.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.Editors.Common;
using BelneVel.EditorsAdapter.Common.EditorHandling;
using JetBrains.Annotations;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Repository;
using System;
using System.IO;
using System.Linq;

namespace BelneVel.EditorsAdapter.Mediators
{
    public class RepositoryManagerMediator
        : ServiceEventMediatorGeneric<IEditorManager, IRepositoryManager>
    {
        private bool disposed;

        /// <summary>
        /// Only source and target are null-checked, by the base constructor; dispatcher and
        /// krlModelManager are stored as given.
        /// </summary>
        public RepositoryManagerMediator([NotNull]IEditorManager source,
                                          [NotNull]IRepositoryManager target,
                                          IDispatcher dispatcher,
                                          IKrlModelManager krlModelManager)
            : base(source, target)
        {
            Dispatcher = dispatcher;
            KrlModelManager = krlModelManager;
        }

        public IKrlModelManager KrlModelManager { get; }

        protected IDispatcher Dispatcher { get; }

        protected override void Dispose(bool disposing)
        {
            // The disposed flag turns repeated calls into no-ops; with disposing false no handlers
            // are detached, but the instance is still marked disposed.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Handlers are removed from each repository the manager lists at this moment; a
                // repository that was deleted earlier was already unregistered in
                // OnRepositoryDeleted.
                foreach (IFileRepository fileRepository in Target.GetAllRepositories())
                {
                    UnregisterEvents(fileRepository);
                }
                
                Target.RepositoryDeleted -= OnRepositoryDeleted;
                Target.RepositoryAdded -= OnRepositoryAdded;
            }

            this.disposed = true;
        }

        protected override void OnRun()
        {
            // The manager events are attached before the existing repositories are walked, so
            // current repositories are registered here and later ones through OnRepositoryAdded.
            Target.RepositoryAdded += OnRepositoryAdded;
            Target.RepositoryDeleted += OnRepositoryDeleted;
            foreach (IFileRepository fileRepository in Target.GetAllRepositories())
            {
                RegisterEvents(fileRepository);
            }
        }

        private void AdjustEditorFilePaths(DirectoryRenamedEventArgs e)
        {
            // Solution-dependent editors are skipped, and the matches are copied so the loop works
            // on a fixed list while it changes editor paths.
            foreach (IEditor editor in Source.Editors.Where(x => !x.IsSolutionDependant
                                                                && WorkOnline.FileOperationsUtil.FileOperation.EqualsOrStartsWith(x.FilePath, e.OldFullPath)).ToList())
            {
                // Example: old directory C:\R\Old, editor path C:\R\Old\a\b.src; Remove gives
                // \a\b.src and TrimStart gives a\b.src, which Path.Combine joins with C:\R\New
                // into C:\R\New\a\b.src. Without TrimStart the leading backslash makes the second
                // part rooted, so Path.Combine would ignore the new directory.
                string tempPath = editor.FilePath.Remove(0, e.OldFullPath.Length)
                    .TrimStart('\\');
                string path = Path.Combine(e.Directory.FullPath, tempPath);

                // The new path is assigned to the editor's control through the dispatcher rather
                // than directly on the current thread.
                Dispatcher.Invoke(
                    new Action<LandaliaTextEditor, string>((editor2, path2) => editor2.FilePath = path2),
                    editor.Control,
                    path);
            }
        }

        private void AdjustInvolvedRenamedFiles(ILazyLoadingModel lazyLoadingModel, object args)
        {
            FileRenamedEventArgs fileRenamedEventArgs = args as FileRenamedEventArgs;

            // Arguments of any other type are ignored.
            if (fileRenamedEventArgs == null)
            {
                return;
            }

            KrlModel model = lazyLoadingModel.Model;
            // Only a module registered under the old file path is renamed to the file's new full
            // path.
            if (lazyLoadingModel.Model.ContainsModule(fileRenamedEventArgs.OldFullPath))
            {
                model.RenameModule(fileRenamedEventArgs.OldFullPath, fileRenamedEventArgs.File.FullPath);
            }
        }

        private void AdjustInvolvedModules(ILazyLoadingModel m, object o)
        {
            // The state object is the DirectoryRenamedEventArgs that AdjustKrlModel passes to
            // RegisterLoadedCallback.
            DirectoryRenamedEventArgs args = (DirectoryRenamedEventArgs)o;
            KrlModel model = m.Model;
            // Modules are copied first because RenameModule runs inside the loop; each module at
            // or below the old directory gets the same prefix rewrite as editor paths in
            // AdjustEditorFilePaths.
            foreach (IKrlModule module in model.Modules.ToList())
            {
                string oldPath = module.Path;
                if (WorkOnline.FileOperationsUtil.FileOperation.EqualsOrStartsWith(oldPath, args.OldFullPath))
                {
                    string tempPath = oldPath.Remove(0, args.OldFullPath.Length)
                        .TrimStart('\\');
                    string newPath = Path.Combine(args.Directory.FullPath, tempPath);
                    model.RenameModule(oldPath, newPath);
                }
            }
        }

        private void AdjustKrlModel(DirectoryRenamedEventArgs e)
        {
            // A model is looked up only if the manager holds one under the old path; the rename
            // itself runs through its loaded callback, with the event args as the callback state.
            if (KrlModelManager.Contains(e.OldFullPath))
            {
                KrlModelManager.GetModel(e.OldFullPath).RegisterLoadedCallback(AdjustInvolvedModules, e);
            }
        }

        private void AdjustKrlModel(FileRenamedEventArgs e)
        {
            // Same lookup by the old path as for directories, but the callback renames only the
            // single module for the renamed file.
            if (KrlModelManager.Contains(e.OldFullPath))
            {
                KrlModelManager.GetModel(e.OldFullPath)
                    .RegisterLoadedCallback(AdjustInvolvedRenamedFiles, e);
            }
        }

        private void Close(IEditor editor)
        {
            // Close runs directly when the caller already has dispatcher access; otherwise it is
            // passed to the dispatcher's Invoke.
            if (Dispatcher.CheckAccess())
            {
                editor.Close();
            }
            else
            {
                Dispatcher.Invoke(new Func<bool>(editor.Close));
            }
        }

        private void CloseAllEditors(RepositoryManagerChangedEventArgs args)
        {
            // Editor paths are compared with the deleted repository's root ignoring case, so a
            // root of C:\Repo matches an editor on c:\repo\a.src.
            string rootPath = args.ChangedFileRepository.RootPath;
            foreach (IEditor editor in Source.Editors.Where(e => !e.IsSolutionDependant &&
                                                            e.FilePath.StartsWith(rootPath, System.StringComparison.InvariantCultureIgnoreCase)).ToList())
            {
                Close(editor);
            }
        }

        private void OnDirectoryRenamed(object sender, DirectoryRenamedEventArgs e)
        {
            AdjustKrlModel(e);
            AdjustEditorFilePaths(e);
        }

        private void OnFileDeleted(object sender, FileChangedEventArgs args)
        {
            // Only the editor open on exactly the deleted file's path is closed; null means no
            // editor has it open.
            IEditor editor = Source.GetEditor(args.File.FullPath);
            if (editor != null)
            {
                Close(editor);
            }
        }

        private void OnFileRenamed(object sender, FileRenamedEventArgs e)
        {
            AdjustKrlModel(e);
        }

        private void OnRepositoryAdded(object sender, RepositoryManagerChangedEventArgs e)
        {
            RegisterEvents(e.ChangedFileRepository);
        }

        private void OnRepositoryDeleted(object sender, RepositoryManagerChangedEventArgs args)
        {
            // The repository's handlers are detached before its editors are closed.
            UnregisterEvents(args.ChangedFileRepository);
            CloseAllEditors(args);
        }

        private void RegisterEvents(IFileRepository fileRepository)
        {
            fileRepository.FileDeleted += OnFileDeleted;
            fileRepository.FileRenamed += OnFileRenamed;
            fileRepository.DirectoryRenamed += OnDirectoryRenamed;
        }

        private void UnregisterEvents(IFileRepository fileRepository)
        {
            fileRepository.FileDeleted -= OnFileDeleted;
            fileRepository.FileRenamed -= OnFileRenamed;
            fileRepository.DirectoryRenamed -= OnDirectoryRenamed;
        }
    }
}
