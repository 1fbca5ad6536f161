/*
 * Deletes the selected text of the current editor. It removes the text range directly, so nothing
 * is placed on the clipboard.
 */
using Syritia.Components;
using ICSharpCode.AvalonEdit;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Command to delete selected text.
    /// </summary>
    public class DeleteCommand : TextEditorCommand
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public DeleteCommand(IUIFramework2 uiFramework2 ) : base(uiFramework2)
        {
            this.OriginalName = "Edit.Delete";
        }

        #endregion Constructors

        #region TextEditorCommand members

        /// <summary>
        /// Gets the current state of this command in a given context.
        /// </summary>
        public override CommandStates  GetCommandState( object context, params object[] parameters)
        {
            // Enablement needs a current editor that reports CanDelete, an editor frame with focus
            // and a non-empty selection.
            if (this.CurrentEditor != null &&
                this.CurrentEditor.CanDelete &&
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

        #endregion TextEditorCommand members

        protected override void OnExecute(object context, params object[] parameters)
        {
            // The focus test is not repeated here. Only the editor, CanDelete and the selection
            // length are checked before removing.
            if ( this.CurrentEditor != null && 
                this.CurrentEditor.CanDelete &&
                this.CurrentEditor.SelectionLength > 0)
            {
                // The range runs from SelectionStart for SelectionLength characters. For example,
                // a selection starting at 10 with length 5 removes positions 10 through 14.
                this.CurrentEditor.Remove(this.CurrentEditor.SelectionStart, this.CurrentEditor.SelectionLength);
            }
        }
    }
}
