/*
 * Base for repository-tree commands that act on the robot interpreter of a debugger attached to a
 * file. GetCommandState and OnExecute both get a file path from the command context or the tree
 * selection, look up the debugger through the debugger manager, and require it to be attached.
 * They then fetch the Robot interpreter and hand it to the subclass's GetCommandStateOverride or
 * ExecuteOverride. Exceptions during execution are logged, then shown as a localized message or
 * passed to the subclass's OnError.
 */
using System;
using System.IO;
using BelneVel.WorkOnline.Repository;
using JetBrains.Annotations;
using Syritia.Components;
using BelneVel.WorkOnline.Contracts;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.Debugging;

using IRepositoryManager = BelneVel.WorkOnline.Contracts.IRepositoryManager;

namespace BelneVel.WorkOnlineWorkVisual.Commands.Interpreter
{
    public abstract class InterpreterCommand : Command
    {
        /// <summary>
        /// Shared by every subclass and filled on the first use of TraceLogger.
        /// </summary>
        static IOutputWindow? logger;

        protected InterpreterCommand(RepositoryTreeView repositoryTree, IDebuggerManager debuggerManager,
            IMessageBox messageBox)
        {
            RepositoryTree = repositoryTree;
            DebuggerManager = debuggerManager;
            MessageBox = messageBox;
        }

        /// <summary>
        /// Null when the tree's DataContext is not a RepositoriesViewModel.
        /// </summary>
        public IRepositoryManager? RepositoryManager => (RepositoryTree.DataContext as RepositoriesViewModel)?.RepositoryManager;

        protected static IOutputWindow TraceLogger => logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));

        protected IDebuggerManager DebuggerManager { get; private set; }

        protected IMessageBox MessageBox { get; set; }

        protected RepositoryTreeView RepositoryTree { get; set; }

        /// <summary>
        /// Each failed check returns None: no path, an extension other than .src, or no attached
        /// debugger. Unlike OnExecute, this check requires a .src file whatever ForSourceFileOnly
        /// says.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var filePath = ComputeFilePath(context);
            if (filePath == null)
            {
                return CommandStates.None;
            }
            if (!IsSourceFile(filePath))
            {
                return CommandStates.None;
            }

            var debugger = DebuggerManager.GetDebugger(filePath);
            if (debugger is not { IsAttached: true })
            {
                return CommandStates.None;
            }

            var interpreter = debugger.GetInterpreter(InterpreterType.Robot);
            return GetCommandStateOverride(interpreter, filePath);
        }

        protected abstract void ExecuteOverride(IInterpreter robotInterpreter, string path);

        protected abstract CommandStates GetCommandStateOverride(IInterpreter robotInterpreter, string path);

        /// <summary>
        /// Compares the extension case-insensitively. "Main.SRC" gives ".SRC", which is lowered to
        /// ".src", so the result is true. "Main.dat", or a name without an extension, gives false.
        /// </summary>
        protected bool IsSourceFile(string path)
        {
            var extension = Path.GetExtension(path);
            if (extension != null)
            {
                var lowerCase = extension.ToLowerInvariant();
                return string.Equals(".src", lowerCase);
            }
            return false;
        }

        protected abstract void OnError(Exception exception, string filePath);

        /// <summary>
        /// Read only by OnExecute. Subclasses that return false may execute on paths that are not
        /// .src files.
        /// </summary>
        protected virtual bool ForSourceFileOnly => true;

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Starts empty so OnError still receives a string if ComputeFilePath throws before
            // assigning it.
            var path = string.Empty;
            try
            {
                path = ComputeFilePath(context);
                if (this.ForSourceFileOnly && !IsSourceFile(path))
                {
                    return;
                }
                var debugger = DebuggerManager.GetDebugger(path);
                if (debugger == null || !debugger.IsAttached)
                {
                    return;
                }
                var interpreter = debugger.GetInterpreter(InterpreterType.Robot);
                if (interpreter == null)
                {
                    return;
                }
                ExecuteOverride(interpreter, path);
            }
            catch(LocalizableException localizable)
            {
                DebugLogger.WriteError(localizable);

                var msg = localizable.Error.Message;
                MessageBox.Show(msg, MessageType.Error);
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
                OnError(exception, path);
            }
        }

        /// <summary>
        /// Prefers a context that provides exactly one non-null path; a provider with two paths
        /// falls back to the tree selection. Returns null when the selected node is not an
        /// ExistingFileViewModel.
        /// </summary>
        private string? ComputeFilePath(object? context)
        {
            if (context is IFilePathProvider filePathProvider &&
                filePathProvider.Count == 1 &&
                filePathProvider.Path != null)
            {
                return filePathProvider.Path;
            }

            var fileNodeViewModel = RepositoryTree.SelectedNode as ExistingFileViewModel;
            return fileNodeViewModel?.File.FullPath;
        }
    }
}
