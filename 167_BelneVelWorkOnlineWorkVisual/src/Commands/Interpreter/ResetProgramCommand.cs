/*
 * Stops and then resets the robot interpreter's selected program for a chosen source file, using
 * the InterpreterCommand base to find the attached debugger and interpreter.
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
    public class ResetProgramCommand : InterpreterCommand
    {
        public ResetProgramCommand(RepositoryTreeView repositoryTree, IDebuggerManager debuggerManager, IMessageBox messageBox) :
            base(repositoryTree, debuggerManager, messageBox)
        {
            OriginalName = "BelneVel.ResetProgram";
        }

        protected override void ExecuteOverride(IInterpreter robotInterpreter, string path)
        {
            // A running program is stopped first, so this command never calls Reset on a running
            // interpreter.
            if (robotInterpreter.IsRunning())
            {
                robotInterpreter.Stop();
            }

            robotInterpreter.Reset();
        }

        /// <summary>
        /// Offered only while a program is selected; whether that program is running does not
        /// matter.
        /// </summary>
        protected override CommandStates GetCommandStateOverride(IInterpreter robotInterpreter, string path)
        {
            if (robotInterpreter.SelectedProgram == null)
            {
                return CommandStates.None;
            }
            return CommandStates.Enabled;
        }

        /// <summary>
        /// Shows a fixed resource message. The format call has no arguments, so neither the path
        /// nor the exception is included.
        /// </summary>
        protected override void OnError(Exception exception, string filePath)
        {
            MessageBox.Show(
                string.Format(
                    Resources.UnknownErrorWhileResettingProgram,
                    Array.Empty<object>()),
                MessageType.Error);
        }
    }
}
