/*
 * Cuts the current editor's selection. It uses the same conditions as copying, plus the editor's
 * own CanCut flag.
 */
using Syritia.Components;
using ICSharpCode.AvalonEdit;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to cut selected text.
    /// </summary>
    public class CutCommand : TextEditorCommand
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CutCommand(IUIFramework2 uiFramework2 ) : base(uiFramework2)
        {
            this.OriginalName = "Edit.Cut";
        }

        /// <summary>
        /// Gets the current state of this command in a given context.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // An editor reporting CanCut as false keeps the command disabled, even with a
            // non-empty selection in a focused editor frame.
            if (this.CurrentEditor != null &&
                this.CurrentEditor.CanCut &&
                this.UiFramework2.FocusedFrameworkWindow is IEditorFrame2 &&
                this.CurrentEditor.SelectionLength > 0)
            {
                return CommandStates.Executable;
            }
            else
            {
                return CommandStates.Disabled;
            }
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Execution rechecks the editor, CanCut and the selection length but not which window
            // has focus, so a direct call still cuts when focus is elsewhere.
            if (this.CurrentEditor != null && 
                this.CurrentEditor.CanCut &&
                this.CurrentEditor.SelectionLength > 0)
            {
                this.CurrentEditor.Cut();
            }
        }
    }
}
