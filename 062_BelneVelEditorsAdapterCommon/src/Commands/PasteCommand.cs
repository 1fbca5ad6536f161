/*
 * Pastes clipboard text into the current editor. The command is enabled only when an editor is
 * current, CanPaste is true, the clipboard holds text and an editor frame has focus. Execution
 * re-evaluates that state and pastes only when it is still executable.
 */
using System;
using System.Windows;
using ICSharpCode.AvalonEdit;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common;
using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to paste text.
    /// </summary>
    public class PasteCommand : TextEditorCommand
    {
        public PasteCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "Edit.Paste";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Any exception from these checks, including one from Clipboard.ContainsText, yields
            // Disabled instead of propagating.
            try
            {
                if (this.CurrentEditor != null &&
                    this.CurrentEditor.CanPaste &&
                    Clipboard.ContainsText() &&
                    this.UiFramework2.FocusedFrameworkWindow is IEditorFrame2 )
                {
                    return CommandStates.Executable;
                }
            }
            catch (Exception)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            try
            {
                // Reusing GetCommandState makes a direct call obey the same focus and clipboard
                // checks. The bitwise test accepts any state that includes the Executable flag.
                if ((this.GetCommandState(context, parameters) & CommandStates.Executable) == CommandStates.Executable)
                {
                    this.CurrentEditor.Paste();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller never sees an exception from
                // pasting.
                DebugLogger.WriteError(ex);

                //Clipboard may be used by another process...
            }
        }
    }
}
