/*
 * Copies the current editor's selection. The command is enabled only while an editor is current,
 * the focused framework window is an editor frame and the selection is not empty.
 */
using Syritia.Components;
using ICSharpCode.AvalonEdit;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to copy selected text.
    /// </summary>
    public class CopyCommand : TextEditorCommand
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CopyCommand(IUIFramework2 uiFramework2) : base(uiFramework2)
        {
            this.OriginalName = "Edit.Copy";
        }

        /// <summary>
        /// Gets the current state of this command in a given context.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // All three conditions must hold. Because of the focus test, the command stays
            // disabled while focus is in a window that is not an editor frame, even if an editor
            // is current.
            if (this.CurrentEditor != null &&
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
            // Execution repeats the editor and selection checks but not the focus test. An empty
            // selection copies nothing.
            if (this.CurrentEditor != null && this.CurrentEditor.SelectionLength > 0)
            {
                this.CurrentEditor.Copy();
            }
        }
    }
}
