/*
 * Unselects the program currently selected on the robot interpreter of the attached debugger for a
 * chosen source file. The InterpreterCommand base resolves the file, debugger and interpreter, and
 * sends failures to OnError.
 */
using System;
using Syritia.Components;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;
using BelneVel.WorkOnlineWorkVisual.Properties;

namespace BelneVel.WorkOnlineWorkVisual.Commands.Interpreter
{
    public class DeselectProgramCommand : InterpreterCommand
    {
        public DeselectProgramCommand(RepositoryTreeView repositoryTree, IDebuggerManager debuggerManager, IMessageBox messageBox) :
            base(repositoryTree, debuggerManager, messageBox)
        {
            OriginalName = "BelneVel.DeselectProgram";
        }

        protected override void ExecuteOverride(IInterpreter robotInterpreter, string path)
        {
            robotInterpreter.Deselect();
        }

        /// <summary>
        /// Enabled only while the interpreter has a selected program. With nothing selected the
        /// command gets no state, since there is nothing to deselect.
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
        /// The resource text is formatted with no arguments, so the message carries neither the
        /// file path nor the exception details.
        /// </summary>
        protected override void OnError(Exception exception, string filePath)
        {
            MessageBox.Show(
                string.Format(
                    Resources.UnknownErrorWhileDeselectingProgram,
                    Array.Empty<object>()),
                MessageType.Error);
        }
    }
}
