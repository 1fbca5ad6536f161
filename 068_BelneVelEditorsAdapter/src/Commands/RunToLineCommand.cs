/*
 * Offers a debugger command that starts the robot interpreter and runs it to the caret line of the
 * current KRL editor. GetCommandState shows the command only when four things hold: the current
 * editor is a KrlEditor, its IDebugger service is attached, the robot interpreter has a selected
 * program, and that program's local path is the editor's file. OnExecute checks the editor and
 * debugger again, then passes the caret line to the interpreter. Any failure is logged to both
 * loggers and shown as an insight message on the editor's text area.
 */
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.EditorsAdapter.Common.Commands;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Krl;

namespace BelneVel.EditorsAdapter.Commands
{
    /// <summary>The debug run to line command.</summary>
    public class RunToLineCommand : TextEditorCommand
    {
        /// <summary>Initializes a new instance of the <see cref="RunToLineCommand" /> class.</summary>
        /// <param name="uiFramework2">The UI framework.</param>
        public RunToLineCommand(IUIFramework2 uiFramework2)
            : base(uiFramework2)
        {
            OriginalName = "BelneVel.DebuggerRunToLine";
        }

        /// <summary>
        /// Queries if command is available at the the moment.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var krlEditor = CurrentEditor as KrlEditor;
            // krlEditor is null when the current editor is not a KrlEditor, and the conditional
            // then skips GetService.
            var debugger = krlEditor == null ? null : krlEditor.GetService<IDebugger>();
            if (debugger == null || !debugger.IsAttached)
            {
                return CommandStates.Hidden;
            }

            IInterpreter interpreter = debugger.GetInterpreter(InterpreterType.RobotInterpreter);
            if (interpreter.SelectedProgram == null)
            {
                return CommandStates.Hidden;
            }

            // krlEditor is non-null here because a non-null debugger required it. Paths that
            // differ only in letter case count as the same file.
            if (!interpreter.SelectedProgram.LocalPath.Equals(krlEditor.FilePath, System.StringComparison.InvariantCultureIgnoreCase))
            {
                return CommandStates.Hidden;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Called on executing CMD.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="parameters">Command parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            try
            {
                var krlEditor = CurrentEditor as KrlEditor;
                var debugger = krlEditor == null ? null : krlEditor.GetService<IDebugger>();
                if (debugger == null || !debugger.IsAttached)
                {
                    return;
                }

                IInterpreter interpreter = debugger.GetInterpreter(InterpreterType.RobotInterpreter);

                // Only the attached-debugger check is repeated here; the selected-program and
                // file-path match from GetCommandState is not checked again before Start.
                interpreter.Start(krlEditor.TextArea.Caret.Line);
            }
            catch (CoreUtil.ExceptionHandling.LocalizableException ex)
            {
                // A LocalizableException carries its own user message in ex.Error.Message, which
                // is shown to the user.
                TraceLogger.Error(ex.ToString());
                DebugLogger.WriteError(ex);
                InsightMessage.ShowError(CurrentEditor.TextArea, ex.Error.Message);
            }
            catch (System.Exception ex)
            {
                // Any other exception shows the generic DebuggerSetLineImpossible text instead of
                // the exception message.
                TraceLogger.Error(ex.ToString());
                DebugLogger.WriteError(ex);
                InsightMessage.ShowError(CurrentEditor.TextArea, Resources.DebuggerSetLineImpossible);
            }
        }
    }
}
