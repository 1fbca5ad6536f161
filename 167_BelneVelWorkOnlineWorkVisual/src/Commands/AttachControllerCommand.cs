/*
 * Attaches a debugger to the repository selected in the tree by delegating to the registered
 * "BelneVel.AttachDebugger" command, and hooks the debugger's attach lifecycle through base-class
 * overrides. Before an attach goes ahead, OnDebuggerAttaching cancels it if an upload was
 * canceled, lets a just-synchronized repository through once, and, when the repository has pending
 * modifications and the debugger needs synchronization, asks the user whether to upload, discard
 * or cancel before running the restore step. After attaching, a delayed continuation may select a
 * program taken from a UI context path. Errors from execution and from failed debugging are logged
 * and shown in a message box.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    using Syritia.Components;
    using Syritia.UIFramework;

    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Debugging;
    using BelneVel.WorkOnline.Connections;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.View;
    using BelneVel.WorkOnline.ViewModel;
    using BelneVel.WorkOnlineWorkVisual.Debugging;
    using BelneVel.WorkOnlineWorkVisual.Properties;

    public class AttachControllerCommand : DebugCommand
    {
        private readonly ISyritiaCommandManager commandManager;
        private readonly IMessageBox messageBox;
        private readonly IUIFramework2 uiFramework;

        /// <summary>
        /// Cache for the delegated attach command; it stays null until the command manager reports
        /// the command as registered.
        /// </summary>
        private Command attachDebuggerCommand;

        public AttachControllerCommand(
            RepositoryTreeView repositoryTree,
            ISyritiaCommandManager commandManager,
            IDebuggerManager debuggerManager,
            IRepositoryManager repositoryManager,
            SyncService syncService,
            IMessageBox messageBox,
            IUIFramework2 uiFramework)
            : base(repositoryTree, commandManager, debuggerManager, repositoryManager)
        {
            this.SyncService = syncService;
            this.OriginalName = "BelneVel.AttachController";
            this.commandManager = commandManager;
            this.messageBox = messageBox;
            this.uiFramework = uiFramework;
        }

        public Command AttachDebuggerCommand
        {
            get
            {
                // The lookup repeats on every access while the command is unregistered, returning
                // null each time; once found, the command is cached and never looked up again.
                if (this.attachDebuggerCommand == null)
                {
                    if (!this.commandManager.Contains("BelneVel.AttachDebugger"))
                    {
                        return null;
                    }

                    var cmdInfo = this.commandManager.GetCommandInfo("BelneVel.AttachDebugger");
                    this.attachDebuggerCommand = cmdInfo.Command;
                }

                return this.attachDebuggerCommand;
            }
        }

        /// <summary>
        /// A repository that the next OnDebuggerAttaching lets through without the dirty check; it
        /// is reset to null on that first match, so the skip applies only once.
        /// </summary>
        public IFileRepository SynchronizedRepository { get; set; }

        public SyncService SyncService { get; set; }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var debugger = this.GetCurrentDebugger(context);
            // Disabled when no debugger resolves from the context; otherwise the delegated attach
            // command decides, with the debugger passed as its parameter.
            return debugger != null ? this.AttachDebuggerCommand.GetCommandState(context, debugger) : CommandStates.Disabled;
        }

        protected override void OnDebuggerAttaching(object sender, DebuggerCancelEventArgs e)
        {
            var debugger = sender as IDebugger;

            if (debugger == null)
            {
                return;
            }

            // A canceled upload stops the attach before any repository or dialog work is done.
            if (this.SyncService.UploadCanceled())
            {
                e.Cancel = true;
                return;
            }

            var repo = GetRepositoryByDebugger(debugger);
            if (repo == null)
            {
                return;
            }

            // One-shot pass for a repository that was just synchronized: clearing the field means
            // a later attach to the same repository is checked again.
            if (repo.Equals(this.SynchronizedRepository))
            {
                this.SynchronizedRepository = null;
                return;
            }

            var modificationTree = repo.GetServiceSafe<IModificationTree>();
            // The dialog appears only when both conditions hold; a dirty repository whose debugger
            // does not require synchronization attaches unchanged.
            if (RepositoryIsDirty(modificationTree) && debugger.Options.RequiresSynchronization)
            {
                var choice = ShowConfirmAttachDialog();
                if (choice == AttachDialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                if (choice == AttachDialogResult.UploadChanges)
                {
                    this.ExecuteUploadRepositoryItemsCommand(repo);
                    // Dirtiness is checked again after the upload; if any modification remains,
                    // the attach is canceled rather than restored over unsent changes.
                    if (RepositoryIsDirty(modificationTree))
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                // Reached both after a complete upload and when the user chose to discard changes.
                this.ExecuteRestoreRepositoryCommand(repo, Resources.AttachControllerProgressTitle);
            }
        }

        protected override void OnDebuggerAttached(object sender, EventArgs e)
        {
            var debugger = (IDebugger)sender;
            if (debugger.DefaultProgramSelectionAllowed)
            {
                // The program selection runs in a continuation 200 ms after the attached event,
                // not inside the handler.
                Task.Delay(200).ContinueWith(_ =>
                    {
                        var path = this.uiFramework.GetContext("BelneVel.DebuggerSelectionPath")?.Value as string;
                        // Only paths whose extension is exactly ".src" continue; the comparison is
                        // case-sensitive, so "prog.SRC" is ignored.
                        if (string.IsNullOrEmpty(path) || !(".src".Equals(System.IO.Path.GetExtension(path))))
                        {
                            return;
                        }

                        // The path is used only if it maps to this same debugger, so a selection
                        // meant for another controller is not applied here.
                        if (debugger != DebuggerManager.GetDebugger(path))
                        {
                            return;
                        }

                        var interpreter = debugger.GetInterpreter(InterpreterType.Robot);
                        interpreter.SelectProgram(path);
                    });
            }
        }

        protected override void OnDebuggingFailed(object sender, DebuggerFailedEventArgs args)
        {
            this.HandleError(args.Error);
            // The error has already been shown to the user when the event is marked handled.
            args.Handled = true;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            try
            {
                var debugger = this.GetCurrentDebugger(context);
                if (debugger != null)
                {
                    // Any exception thrown by the delegated command is caught below and reported
                    // through HandleError.
                    this.AttachDebuggerCommand.Execute(null, debugger);
                }
            }
            catch (Exception ex)
            {
                this.HandleError(ex);
            }
        }

        private static IFileRepository GetRepositoryByDebugger(IDebugger debugger)
        {
            // Null when the debugger is null, when its file store is not a RepositoryFileStore, or
            // when that store has no repository.
            return (debugger?.FileStore as RepositoryFileStore)?.Repository;
        }

        private static bool RepositoryIsDirty(IModificationTree modificationTree)
        {
            // Only descendants of the root are checked; one entry with a type other than None
            // makes the repository dirty.
            return modificationTree.RootModification.Descendants.Any(m => m.Type != ModificationType.None);
        }

        private static AttachDialogResult ShowConfirmAttachDialog()
        {
            var viewModel = new AttachRepositoryDialogViewModel();
            var dialog = new AttachRepositoryDialog(viewModel);
            var result = TheApplication.ShowWpfDialog(dialog);
            // The dialog result is a nullable bool: null (closed) and false both count as Cancel.
            if (!result.GetValueOrDefault())
            {
                return AttachDialogResult.Cancel;
            }

            // An accepted dialog is resolved by the view model's UploadChanges flag: false means
            // discard, true means upload.
            if (!viewModel.UploadChanges)
            {
                return AttachDialogResult.DiscardChanges;
            }

            return AttachDialogResult.UploadChanges;
        }

        private void ExecuteUploadRepositoryItemsCommand(IFileRepository repository)
        {
            // Runs the registered upload command synchronously with the "KrcExplorer" context and
            // the repository as its parameter; OnDebuggerAttaching re-checks dirtiness right after
            // this returns.
            CommandManager.GetCommandInfo("BelneVel.UploadRepositoryItems")
                .Execute("KrcExplorer", repository, null);
        }

        private IDebugger GetCurrentDebugger(object context)
        {
            // When the context resolves to exactly one repository, the debugger is looked up by
            // that repository's root path; zero or several repositories fall back to the base
            // class's selected debugger.
            var repositories = this.GetFileRepositoryFromSelectedItems(context);
            if (repositories.Count == 1)
            {
                var repository = repositories.First();
                return this.GetDebugger(repository.RootPath);
            }

            return this.GetSelectedDebugger(context);
        }

        private void HandleError(Exception ex)
        {
            DebugLogger.WriteError(ex);

            // A LocalizableException shows its translated message, a TargetNotReachableException
            // its raw message, and any other exception the generic debugging error text followed
            // by its message; the abort text is always appended.
            var errorMsg = ex is LocalizableException
                ? ((LocalizableException)ex).GetTranslatedErrorMessage()
                : ex is TargetNotReachableException
                    ? ex.Message
                    : Resources.UnknownErrorDebugging + Environment.NewLine + ex.Message;

            this.messageBox.Show(errorMsg + Environment.NewLine + Resources.AbortErrorDebugging, MessageType.Error);
        }

        /// <summary>
        /// Outcome of the confirmation dialog as interpreted by ShowConfirmAttachDialog.
        /// </summary>
        private enum AttachDialogResult
        {
            Cancel,

            UploadChanges,

            DiscardChanges
        }
    }
}
