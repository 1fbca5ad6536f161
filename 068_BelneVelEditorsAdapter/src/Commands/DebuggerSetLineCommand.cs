/*
 * Moves the attached debugger's KRL interpreter to the caret line of the open KRL file.
 * GetCommandState enables it only when the editor is a KrlEditor, its IDebugger service is
 * attached, and the interpreter's selected program is this editor's file. OnExecute repeats the
 * editor and debugger checks. It reports failures in an insight message over the text area.
 */
using System;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.EditorsAdapter.Common.Commands;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Editors.Krl;

namespace BelneVel.EditorsAdapter.Commands
{
    public class DebuggerSetLineCommand : TextEditorCommand
    {
        public DebuggerSetLineCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "BelneVel.DebuggerSetLine";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var editor = this.CurrentEditor as KrlEditor;

            if (editor == null)
            {
                return CommandStates.Disabled;
            }
            var debugger = editor.GetService<IDebugger>();
            if (debugger == null || !debugger.IsAttached)
            {
                return CommandStates.Disabled;
            }
            IInterpreter interpreter = debugger.GetInterpreter(InterpreterType.KrlInterpreter);

            if (interpreter.SelectedProgram == null)
            {
                return CommandStates.Disabled;
            }
            // Paths are compared ignoring case under the invariant culture, so C:\Prj\Main.src and
            // c:\prj\main.SRC count as the same program.
            if (!interpreter.SelectedProgram.LocalPath.Equals(editor.FilePath, StringComparison.InvariantCultureIgnoreCase))
            {
                return CommandStates.Disabled;
            }
            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            try
            {
                var editor = this.CurrentEditor as KrlEditor;
                if (editor == null)
                {
                    return;
                }
                var debugger = editor.GetService<IDebugger>();
                if (debugger == null || !debugger.IsAttached)
                {
                    return;
                }
                IInterpreter interpreter = debugger.GetInterpreter(InterpreterType.KrlInterpreter);
                // Only the caret line is passed; the caret column plays no part.
                interpreter.SetLine(this.CurrentEditor.TextArea.Caret.Line);
            }
            catch (LocalizableException exception)
            {
                // A LocalizableException carries its own user-facing text in Error.Message, which
                // is shown after logging to both the trace and the debug logger.
                this.TraceLogger.Error(exception.ToString());
                DebugLogger.WriteError(exception);
                InsightMessage.ShowError(this.CurrentEditor.TextArea, exception.Error.Message);
            }
            catch (Exception exception2)
            {
                this.TraceLogger.Error(exception2.ToString());
                DebugLogger.WriteError(exception2);
                // Any other exception is logged the same way, but the user sees the generic
                // DebuggerSetLineImpossible text instead of the raw exception message.
                InsightMessage.ShowError(this.CurrentEditor.TextArea, Resources.DebuggerSetLineImpossible);
            }
        }
    }
}
