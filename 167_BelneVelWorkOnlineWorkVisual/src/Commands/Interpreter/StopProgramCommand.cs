/*
 * Stops the robot interpreter's running program for the chosen file. Unlike StartProgramCommand,
 * it makes no simulation-system check.
 */
using System;
using Syritia.Components;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;

namespace BelneVel.WorkOnlineWorkVisual.Commands.Interpreter
{
    public class StopProgramCommand : InterpreterCommand
    {
        public StopProgramCommand(RepositoryTreeView repositoryTree, IDebuggerManager debuggerManager, IMessageBox messageBox) :
            base(repositoryTree, debuggerManager, messageBox)
        {
            OriginalName = "BelneVel.StopProgram";
        }

        /// <summary>
        /// Execution skips the .src check; the base state check still requires a .src path.
        /// </summary>
        protected override bool ForSourceFileOnly => false;

        protected override void ExecuteOverride(IInterpreter robotInterpreter, string path)
        {
            robotInterpreter.Stop();
        }

        /// <summary>
        /// Enabled only when a program is selected and running, which is the opposite running test
        /// to StartProgramCommand's.
        /// </summary>
        protected override CommandStates GetCommandStateOverride(IInterpreter robotInterpreter, string path)
        {
            if (robotInterpreter.SelectedProgram == null)
            {
                return CommandStates.None;
            }
            if (!robotInterpreter.IsRunning())
            {
                return CommandStates.None;
            }
            return CommandStates.Enabled;
        }

        /// <summary>
        /// Failures are logged to the shared trace logger and are not shown to the user.
        /// </summary>
        protected override void OnError(Exception exception, string filePath)
        {
            TraceLogger.Error(exception.ToString());
        }
    }
}
