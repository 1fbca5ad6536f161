/*
 * Selects the chosen source file as the robot interpreter's program. The file's absolute path is
 * collapsed to a path relative to the root of the online repository that contains it, and that
 * relative path is passed to the interpreter.
 */
using System;
using Syritia.Components;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnlineWorkVisual.Properties;

namespace BelneVel.WorkOnlineWorkVisual.Commands.Interpreter
{
    public class SelectProgrammCommand : InterpreterCommand
    {
        public SelectProgrammCommand(RepositoryTreeView repositoryTree, IDebuggerManager debuggerManager, IMessageBox messageBox) :
            base(repositoryTree, debuggerManager, messageBox)
        {
            OriginalName = "BelneVel.SelectProgram";
        }

        protected override void ExecuteOverride(IInterpreter robotInterpreter, string path)
        {
            // When no repository contains the path, nothing is selected and no error is raised.
            var onlineRepository = RepositoryManager.GetRepository(path);
            if (onlineRepository != null)
            {
                var relativePath = KnownMirrors.CollapseToRelativePath(onlineRepository.RootPath, path);
                robotInterpreter.SelectProgram(relativePath);
            }
        }

        protected override CommandStates GetCommandStateOverride(IInterpreter robotInterpreter, string path)
        {
            // Ignores the interpreter and path arguments and re-checks the tree's selected node
            // directly. The node must wrap an IFile whose repository path has a .src extension and
            // whose full path has an attached debugger. A selected program is not required.
            if (RepositoryTree.SelectedNode is { NodeObject: IFile f } && IsSourceFile(f.RepositoryPath))
            {
                var filePath = f.FullPath;
                var debugger = DebuggerManager.GetDebugger(filePath);
                if (debugger is { IsAttached: true })
                {
                    return CommandStates.Enabled;
                }
            }
            return CommandStates.None;
        }

        /// <summary>
        /// Unlike the other interpreter commands, this one passes the file path into the resource
        /// format, so the message names the file.
        /// </summary>
        protected override void OnError(Exception exception, string filePath)
        {
            MessageBox.Show(
                string.Format(
                    Resources.UnknownErrorWhileSelectingProgram,
                    filePath),
                MessageType.Error);
        }
    }
}
