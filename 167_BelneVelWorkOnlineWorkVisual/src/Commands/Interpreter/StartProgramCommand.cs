/*
 * Starts the robot interpreter's selected program. The command is enabled only on a simulation
 * system, and only when a program is selected and not already running.
 */
using System;
using Syritia.Components;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;

namespace BelneVel.WorkOnlineWorkVisual.Commands.Interpreter
{
    public class StartProgramCommand : InterpreterCommand
    {
        public StartProgramCommand(RepositoryTreeView repositoryTree, IDebuggerManager debuggerManager, IMessageBox messageBox) :
            base(repositoryTree, debuggerManager, messageBox)
        {
            OriginalName = "BelneVel.StartProgram";
        }

        protected override void ExecuteOverride(IInterpreter robotInterpreter, string path)
        {
            robotInterpreter.Start();
        }

        /// <summary>
        /// Execution skips the .src check, though GetCommandState in the base still requires a .src
        /// path.
        /// </summary>
        protected override bool ForSourceFileOnly => false;

        /// <summary>
        /// Checks in order for a selected program, then a simulation system, then a program that is
        /// not running. For example, a simulation whose program is already running yields None.
        /// </summary>
        protected override CommandStates GetCommandStateOverride(IInterpreter robotInterpreter, string path)
        {
            if (robotInterpreter.SelectedProgram == null)
            {
                return CommandStates.None;
            }
            if (!robotInterpreter.IsSimulationSystem)
            {
                return CommandStates.None;
            }
            if (!robotInterpreter.IsRunning())
            {
                return CommandStates.Enabled;
            }
            return CommandStates.None;
        }

        /// <summary>
        /// Errors go only to the shared trace logger as the full exception text; no message box is
        /// shown.
        /// </summary>
        protected override void OnError(Exception exception, string filePath)
        {
            TraceLogger.Error(exception.ToString());
        }
    }
}
