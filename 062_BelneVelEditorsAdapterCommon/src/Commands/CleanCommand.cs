/*
 * Connects the Edit.Clean command to the KRL clean operation on the current editor's text area.
 * The command is enabled when an editor is active and KrlEditorCommands.CanClean accepts its text
 * area. Any exception during cleaning is reported instead of escaping the command.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Commands;
using ICSharpCode.AvalonEdit;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Clean command for all KRL files in the UI.
    /// </summary>
    [UsedImplicitly]
    public class CleanCommand : TextEditorCommand
    {
        public CleanCommand(Syritia.UIFramework.IUIFramework2 uiFramework2)
            : base(uiFramework2)
        {
            OriginalName = "Edit.Clean";
        }

        public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (CurrentEditor != null && KrlEditorCommands.CanClean(CurrentEditor.TextArea))
            {
                return Syritia.Components.CommandStates.Enabled;
            }

            return Syritia.Components.CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // A failure goes to two places: the full exception text to the output window and the
            // exception object to the debug logger. The command then returns normally.
            try
            {
                // CurrentEditor is not checked here; if it is null, the resulting exception is
                // caught and reported by the handler below like any other.
                KrlEditorCommands.CleanExecute(CurrentEditor.TextArea, null);
            }
            catch (Exception e)
            {
                OutputWindow.Error(e.ToString());
                DebugLogger.WriteError(e);
            }
        }
    }
}
